/*
 * Hands a URL to Android's system DownloadManager, which saves the file into the public Downloads
 * folder. The file is named from the given text and tagged with an audio MIME type built from the
 * extension, and a notification shows while the download runs and after it finishes.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using System.Linq;
using System;
using TextToSpeechApp.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(TextToSpeechApp.Droid.Dependencies.NativeDownloader))]

namespace TextToSpeechApp.Droid.Dependencies
{
    // The app's own TextToSpeechApp.DownloadManager would hide Android's here.
    using DownloadManager = Android.App.DownloadManager;

    class NativeDownloader : INativeDownloader
    {
        public void DownloadFile(string uri, string text, string extension)
        {
            DownloadManager.Request r = new DownloadManager.Request(Android.Net.Uri.Parse(uri));

            r.SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);
            r.SetMimeType("audio/" + extension);

            // Only letters and digits survive, so "Hi, there!" becomes "Hithere".
            var textNoFormatting = new string((from c in text where char.IsLetterOrDigit(c) && !char.IsSeparator(c) && !char.IsPunctuation(c) select c).ToArray());

            // The name is at most 15 of those characters, then the tick count, then the extension,
            // giving for example "Hithere12345.mp3", so repeated downloads of one text usually get
            // distinct names.
            string fileName = textNoFormatting.Substring(0, textNoFormatting.Length > 15 ? 15 : textNoFormatting.Length) + System.Environment.TickCount.ToString() + "." + extension;
            r.SetDestinationInExternalPublicDir(Android.OS.Environment.DirectoryDownloads, fileName);
            r.SetTitle(fileName);
            r.SetDescription("JalsaRiaFile");
            DownloadManager dm = (DownloadManager)Application.Context.GetSystemService(Context.DownloadService);
            dm.Enqueue(r);
        }
    }
}
