// Stand-in for Xamarin.Essentials' Permissions: every permission is granted, unless a test has
// put its type in Permissions.Denied.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Permissions
    {
        public static readonly HashSet<Type> Denied = new HashSet<Type>();

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
            => Task.FromResult(Status(typeof(TPermission)));

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
            => Task.FromResult(Status(typeof(TPermission)));

        static PermissionStatus Status(Type permission)
        {
            lock (Denied)
                return Denied.Contains(permission) ? PermissionStatus.Denied : PermissionStatus.Granted;
        }

        public abstract class BasePermission { }

        public class StorageWrite : BasePermission { }
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted,
    }
}
