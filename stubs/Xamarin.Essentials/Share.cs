// Stand-in for Xamarin.Essentials' Share: there is no share sheet here, so each request is
// recorded in a public list (and printed).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Share
    {
        public static readonly List<object> Requests = new List<object>();

        /// <summary>
        /// Title is stored with the request but shown nowhere; the real Share passes it to the
        /// platform's share sheet.
        /// </summary>
        public static Task RequestAsync(ShareTextRequest request) => Record(request, request.Text);

        public static Task RequestAsync(ShareFileRequest request)
        {
            if (request.File == null)
                throw new ArgumentException("No file to share.", nameof(request));
            if (!System.IO.File.Exists(request.File.FullPath))
                throw new FileNotFoundException("File to share not found.", request.File.FullPath);
            return Record(request, request.File.FullPath);
        }

        static Task Record(object request, string what)
        {
            lock (Requests)
                Requests.Add(request);
            Console.WriteLine($"[Share] {what}");
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Title { get; set; }
    }

    public class ShareFileRequest
    {
        public ShareFileRequest() { }

        public ShareFileRequest(string title, ShareFile file)
        {
            Title = title;
            File = file;
        }

        public string Title { get; set; }
        public ShareFile File { get; set; }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath) : this(fullPath, null) { }

        public ShareFile(string fullPath, string contentType)
        {
            FullPath = fullPath;
            ContentType = contentType;
        }

        public string FullPath { get; }
        public string ContentType { get; }
    }
}
