// Stand-in for the phone: its music library (a tab-separated file), its player and the Music+Videos hub's history.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework
{
    public static class FrameworkDispatcher
    {
        public static void Update()
        {
            MediaPlayer.RaiseStateChanges();
        }
    }
}

namespace Microsoft.Xna.Framework.Media
{
    public class MediaLibrary
    {
        public List<Song> Songs { get; } = new List<Song>();

        public MediaLibrary()
        {
            // Songs come from a tab-separated file, not from the phone's library.
            string path = Path.GetFullPath(Environment.GetEnvironmentVariable("PHONE_MUSIC_LIBRARY") ?? Path.Combine(AppContext.BaseDirectory, "SampleLibrary.tsv"));
            foreach (string[] f in File.ReadAllLines(path).Select(line => line.Split('\t')))
            {
                string art = f.Length > 4 && f[4] != "" ? Path.Combine(Path.GetDirectoryName(path), f[4]) : null;
                Songs.Add(new Song { Name = f[0], Album = new Album { Name = f[1], ArtPath = art }, Artist = new Artist { Name = f[2] }, Duration = TimeSpan.FromSeconds(double.Parse(f[3], CultureInfo.InvariantCulture)) });
            }
        }
    }

    public class Song
    {
        public string Name { get; internal set; }
        public Album Album { get; internal set; }
        public Artist Artist { get; internal set; }
        public TimeSpan Duration { get; internal set; }
    }

    public class Album
    {
        internal string ArtPath;
        public string Name { get; internal set; }

        public Stream GetAlbumArt()
        {
            return ArtPath == null ? null : File.OpenRead(ArtPath);
        }

        public Stream GetThumbnail()
        {
            // Gives the full album art, not a smaller thumbnail.
            return GetAlbumArt();
        }
    }

    public class Artist
    {
        public string Name { get; internal set; }
    }

    public enum MediaState { Stopped, Playing, Paused }

    public class MediaQueue
    {
        public Song ActiveSong { get; internal set; }
    }

    public static class MediaPlayer
    {
        static readonly DispatcherTimer songEnd = new DispatcherTimer();
        static TimeSpan remaining;
        static int changes;
        public static MediaState State { get; private set; }
        public static MediaQueue Queue { get; } = new MediaQueue();
        public static event EventHandler<EventArgs> MediaStateChanged;

        /// <summary>
        /// No sound is played; a timer on the virtual clock marks each song's length.
        /// </summary>
        static MediaPlayer()
        {
            // At the end of a song the phone's player goes to Paused.
            songEnd.Tick += (s, e) =>
            {
                songEnd.Stop();
                remaining = TimeSpan.Zero;
                SetState(MediaState.Paused);
            };
        }

        public static void Play(Song song)
        {
            Queue.ActiveSong = song;
            Start(song.Duration);
        }

        public static void Pause()
        {
            if (State != MediaState.Playing)
                return;
            remaining = songEnd.Due - DispatcherTimer.Now;
            songEnd.Stop();
            SetState(MediaState.Paused);
        }

        public static void Resume()
        {
            if (State == MediaState.Paused)
                Start(remaining);
        }

        public static void Stop()
        {
            songEnd.Stop();
            SetState(MediaState.Stopped);
        }

        static void Start(TimeSpan length)
        {
            songEnd.Interval = length;
            songEnd.Start();
            SetState(MediaState.Playing);
        }

        static void SetState(MediaState state)
        {
            if (State != state)
                changes++;
            State = state;
        }

        internal static void RaiseStateChanges()
        {
            for (int n = changes; n > 0; n--, changes--)
                MediaStateChanged?.Invoke(null, EventArgs.Empty);
        }

        internal static void Reset()
        {
            State = MediaState.Stopped;
            changes = 0;
            Queue.ActiveSong = null;
            MediaStateChanged = null;
        }
    }
}

namespace Microsoft.Devices
{
    public class MediaHistory
    {
        public static MediaHistory Instance { get; } = new MediaHistory();

        public void WriteRecentPlay(MediaHistoryItem item)
        {
            // Prints the entry and the address it would reopen; the image stream and source are
            // not used.
            Console.WriteLine("hub: recently played \"" + item.Title + "\", reopens " + WindowsPhone.Host.StartPage + "?" + string.Join("&", item.PlayerContext.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value))));
        }
    }

    public class MediaHistoryItem
    {
        public string Title { get; set; }
        public string Source { get; set; }
        public Stream ImageStream { get; set; }
        public IDictionary<string, string> PlayerContext { get; } = new Dictionary<string, string>();
    }
}
