/*
 * Starts the whole app on the console phone with a script of commands and checks the text screens
 * it prints. Each test writes its own three-song library and storage folder. Run feeds the script
 * in as standard input and catches standard output, and Screens splits that output into one screen
 * per command. Starts within one test share that folder.
 */
using System;
using System.IO;
using Xunit;

// The phone is process-wide, as on the device, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyMusicSearch.Tests
{
    public class AppTests
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets a fresh folder for the library,
        /// the cover and the settings.
        /// </summary>
        public AppTests()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            // Rows of name, album, artist, seconds and an optional art file; only Gamma has art,
            // so Alpha and Beta show the app's placeholder.
            File.WriteAllText(Path.Combine(folder, "library.tsv"), "Alpha\tFirst Album\tAnn\t100\nBeta\tFirst Album\tAnn\t100\nGamma\tSecond Album\tBob\t100\tcover.png\n");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "AlbumArtPlaceholder.png"), Path.Combine(folder, "cover.png"));
            Environment.SetEnvironmentVariable("PHONE_MUSIC_LIBRARY", Path.Combine(folder, "library.tsv"));
            Environment.SetEnvironmentVariable("PHONE_STORAGE", folder);
            // Unset means the dark theme; one test sets light for its second start.
            Environment.SetEnvironmentVariable("PHONE_THEME", null);
        }

        // Starts the app as `dotnet run --project src` does and gives it the commands; returns all it printed.
        static string Run(string commands, params string[] args)
        {
            // A new start of the app begins with the page's static list empty.
            MainPage.lstMySongs.Clear();
            StringWriter output = new StringWriter();
            // An OK/Cancel message box reads its answer from this input, so an ok or cancel line
            // after a command is never run as a command.
            Console.SetIn(new StringReader(commands));
            Console.SetOut(output);
            App.Main(args);
            return output.ToString();
        }

        // Screen 0 is printed at the start, screen N after the Nth command.
        static string[] Screens(string output)
        {
            // Text that a command prints before its screen, such as a message, a hub entry or a
            // Marketplace search, lands at the end of the previous screen, so tests look for it in
            // the whole output.
            return output.Split("== ", StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void StartShowsNameVersionAndTheLogoOfTheTheme()
        {
            // Screen 1 is the about pivot; a fresh start with PHONE_THEME set to light shows the
            // white logo.
            string screen = Screens(Run("select MyPivot 2"))[1];
            Assert.Contains("textBlockAbout: My Music Search  Version=1.0.0.0", screen);
            Assert.Contains("image1: </Images/alrivialogo_black.png>", screen);
            Environment.SetEnvironmentVariable("PHONE_THEME", "light");
            Assert.Contains("image1: </Images/alrivialogo_white.png>", Run("select MyPivot 2"));
        }

        [Fact]
        public void TappingTheLogoOpensTheMarketplaceSearch()
        {
            // Screen 3, after back, keeps the about pivot selected.
            string output = Run("select MyPivot 2\ntap image1\nback");
            Assert.Contains("marketplace: search for \"alrivia\"", output);
            Assert.Contains("[about]", Screens(output)[3]);
        }

        [Fact]
        public void SearchPlaysTheFirstMatchAndWritesItToTheHub()
        {
            // Searching for a lists all three songs and plays the first, Alpha, which has no art
            // file; screen 3 is the second pivot with the list.
            string output = Run("type txtSearch a\nkey txtSearch Enter\nselect MyPivot 1");
            string[] screens = Screens(output);
            Assert.Contains("txtSongName: Alpha", screens[2]);
            Assert.Contains("txtArtistName: Ann", screens[2]);
            Assert.Contains("txtAlbumName: First Album", screens[2]);
            Assert.Contains("imgAlbumArt: <AlbumArtPlaceholder.png>", screens[2]);
            Assert.Contains("status: Playing Alpha", screens[2]);
            Assert.Contains("listBoxGuide[2]: Gamma - Bob", screens[3]);
            Assert.Contains("hub: recently played \"Alpha\", reopens /MainPage.xaml?playSong=Alpha", output);
        }

        [Fact]
        public void SearchWaitsForEnterSkipsAnEmptyBoxAndSearchesAgainOnAnotherChoice()
        {
            // Screen 3 has sEcOnD typed and radioButton2 tapped but no Enter yet, so nothing
            // plays. Enter finds only Gamma on Second Album, whatever the case, and an Enter on
            // the emptied box keeps that row. radioButton3 with second finds no artist, while
            // Gamma plays on.
            string[] screens = Screens(Run("select MyPivot 1\ntype txtSearch sEcOnD\ntap radioButton2\nkey txtSearch Enter\ntype txtSearch\nkey txtSearch Enter\ntype txtSearch second\ntap radioButton3"));
            Assert.Contains("status: Stopped", screens[3]);
            Assert.Contains("listBoxGuide[0]: Gamma - Bob", screens[4]);
            Assert.DoesNotContain("listBoxGuide[1]", screens[4]);
            Assert.Contains("listBoxGuide[0]: Gamma - Bob", screens[6]);
            Assert.DoesNotContain("listBoxGuide", screens[8]);
            Assert.Contains("status: Playing Gamma", screens[8]);
        }

        [Fact]
        public void PickingARowPlaysItOnThePlayingPivot()
        {
            // Row 2 is Gamma, whose library row names cover.png; picking it moves to the playing
            // pivot.
            string screen = Screens(Run("type txtSearch a\nkey txtSearch Enter\nselect MyPivot 1\nselect listBoxGuide 2"))[4];
            Assert.Contains("[playing]", screen);
            Assert.Contains("txtSongName: Gamma", screen);
            Assert.Contains("imgAlbumArt: <cover.png>", screen);
            Assert.Contains("status: Playing Gamma", screen);
        }

        [Fact]
        public void TransportPlaysPausesMovesWithinTheListAndStops()
        {
            // Previous on the first song keeps Alpha, the third next stays on the last song,
            // Gamma, and play after stop begins again at Alpha.
            string[] screens = Screens(Run("tap btnPlay\ntap btnPlay\nwait 1\ntap btnPlay\ntap btnPrev\ntap btnNext\ntap btnNext\ntap btnNext\ntap btnStop\ntap btnPlay"));
            Assert.Contains("pause <appbar.transport.pause.rest.png>", screens[1]);
            Assert.Contains("status: Playing Alpha", screens[1]);
            Assert.Contains("play <appbar.transport.play.rest.png>", screens[2]);
            Assert.Contains("status: Paused Alpha", screens[3]);
            Assert.Contains("status: Playing Alpha", screens[4]);
            Assert.Contains("status: Playing Alpha", screens[5]);
            Assert.Contains("status: Playing Beta", screens[6]);
            Assert.Contains("status: Playing Gamma", screens[8]);
            Assert.Contains("status: Stopped", screens[9]);
            Assert.Contains("status: Playing Alpha", screens[10]);
        }

        [Fact]
        public void WhenASongEndsTheNextPlaysAndAfterTheLastPlaybackStops()
        {
            // Songs last 100 seconds, so each 101-second wait passes one song's end: after Alpha
            // comes Ann's other song, Beta, and after Beta playback stops.
            string[] screens = Screens(Run("type txtSearch ann\ntap radioButton3\nkey txtSearch Enter\nwait 101\nwait 101"));
            Assert.Contains("status: Playing Beta", screens[4]);
            Assert.Contains("status: Stopped", screens[5]);
            Assert.Contains("play <appbar.transport.play.rest.png>", screens[5]);
            // After a pause by the user, a song started by next still moves on at its end.
            Assert.Contains("status: Playing Gamma", Screens(Run("tap btnPlay\ntap btnPlay\ntap btnNext\nwait 101"))[4]);
        }

        [Fact]
        public void ReopeningFromTheHubPlaysThatSong()
        {
            // The argument is a start URI like the one the hub entry reopens; Delta is not in the
            // library, so nothing plays.
            string screen = Run("", "/MainPage.xaml?playSong=Beta");
            Assert.Contains("txtSongName: Beta", screen);
            Assert.Contains("status: Playing Beta", screen);
            Assert.Contains("status: Stopped", Run("", "/MainPage.xaml?playSong=Delta"));
        }

        [Fact]
        public void BackToThePageShowsThePlayingSong()
        {
            // Back reruns OnNavigatedTo and Loaded while Alpha plays.
            string screen = Screens(Run("tap btnPlay\nback"))[2];
            Assert.Contains("txtSongName: Alpha", screen);
            Assert.Contains("status: Playing Alpha", screen);
        }

        [Fact]
        public void TappingANameCopiesItIntoTheSearchBox()
        {
            // Each name tap opens the search pivot with that name in the box; select MyPivot 0
            // returns between taps.
            string[] screens = Screens(Run("tap btnPlay\ntap txtSongName\nselect MyPivot 0\ntap txtArtistName\nselect MyPivot 0\ntap txtAlbumName"));
            Assert.Contains("[search]", screens[2]);
            Assert.Contains("txtSearch: [Alpha]", screens[2]);
            Assert.Contains("listBoxGuide[2]: Gamma - Bob", screens[2]);
            Assert.Contains("txtSearch: [Ann]", screens[4]);
            Assert.Contains("txtSearch: [First Album]", screens[6]);
        }

        [Fact]
        public void StartingTheSleepTimerAsksOnceToRunUnderTheLockScreen()
        {
            // The line after tap btnSleep answers the message box. cancel leaves idle detection
            // enabled though the timer starts, ok in a second start disables it, and a third start
            // in the same folder asks nothing and still disables it.
            string output = Run("tap btnSleep\ncancel");
            Assert.Contains("message: Sleep Timer: ", output);
            Assert.Contains("status: Playing Alpha | idle detection Enabled", Screens(output)[1]);
            Assert.Contains("btnSleep: (Stop)", Screens(output)[1]);
            Assert.Contains("idle detection Disabled", Run("tap btnSleep\nok"));
            output = Run("tap btnSleep");
            Assert.DoesNotContain("message:", output);
            Assert.Contains("idle detection Disabled", Screens(output)[1]);
        }

        [Fact]
        public void TheSleepTimerCountsDownAndStopsPlayback()
        {
            // ok answers the message box; the two minutes count down to 1 after the first wait,
            // then the timer ends, stops playback and the box shows 30.
            string[] screens = Screens(Run("type txtCountdown 2\ntap btnSleep\nok\nwait 60\nwait 60"));
            Assert.Contains("txtCountdown: [1]", screens[3]);
            Assert.Contains("txtCountdown: [30]", screens[4]);
            Assert.Contains("btnSleep: (Start)", screens[4]);
            Assert.Contains("status: Stopped", screens[4]);
        }

        [Fact]
        public void StoppingTheSleepTimerStopsTheCountdown()
        {
            // The second tap stops the timer, so the wait counts nothing down.
            string screen = Screens(Run("tap btnSleep\nok\ntap btnSleep\nwait 60"))[3];
            Assert.Contains("btnSleep: (Start)", screen);
            Assert.Contains("txtCountdown: [30]", screen);
        }

        [Fact]
        public void TheCountdownBoxTakesOnlyANumber()
        {
            // Only the digits of (1x2.5) stay in the box, giving 125; abc brings up the
            // valid-number message.
            string output = Run("type txtCountdown (1x2.5)\ntype txtCountdown abc\ntap btnSleep\nwait 60");
            string[] screens = Screens(output);
            Assert.Contains("txtCountdown: [125]", screens[1]);
            Assert.Contains("message: Please enter a valid number", output);
            Assert.Contains("txtCountdown: [0]", screens[4]);
            Assert.Contains("btnSleep: (Start)", screens[4]);
        }
    }
}
