/*
 * Searches the phone's music library by song name, album or artist, plays the matches as a list,
 * and runs a sleep timer that stops playback after a number of whole minutes. The page state is
 * the static lstMySongs, the index intPlayIndex and the current sngMySong. Every track change runs
 * the same steps: pick the song at the index, then LoadSongInfo, PlaySong and AddToHubHistory. A
 * 250 ms timer pumps the XNA dispatcher so MediaStateChanged fires, and that handler treats any
 * pause the user didn't ask for as a finished track. Navigating in with a song name in the query
 * string selects that song, and the Loaded handler plays it.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;

namespace MyMusicSearch
{
    public partial class MainPage : PhoneApplicationPage
    {
        #region "Utilities"
        /// <summary>
        /// Query-string key that AddToHubHistory writes into the history item's player context and
        /// OnNavigatedTo reads back, so both must use the same value.
        /// </summary>
        private const string strSongKey = "playSong";
        /// <summary>
        /// Stays true until the first Enter in the search box, so a radio-button change before then
        /// starts no search.
        /// </summary>
        bool bolFirstLoad = true;
        /// <summary>
        /// True only after the play button paused playback; MediaPlayer_MediaStateChanged reads it
        /// to tell a user pause from a track ending, and PlaySong clears it.
        /// </summary>
        bool bolUserPaused;
        /// <summary>
        /// Set when the page is reached through a history entry; PhoneApplicationPage_Loaded plays
        /// the song once and clears it.
        /// </summary>
        bool bolBookmarked = false;
        /// <summary>
        /// 250 ms XNA pump timer; the sleep countdown stops it and PlaySong starts it again.
        /// </summary>
        DispatcherTimer dt;
        /// <summary>
        /// Position of the current track in lstMySongs; the handlers clamp it after stepping past
        /// either end.
        /// </summary>
        int intPlayIndex = 0;
        /// <summary>
        /// Null until a song is chosen; LoadSongInfo, PlaySong and AddToHubHistory do nothing while
        /// it is null.
        /// </summary>
        Song sngMySong = null;
        /// <summary>
        /// One-minute sleep countdown timer, created in OnLoaded and so null until the first Loaded
        /// event.
        /// </summary>
        DispatcherTimer timer;
        /// <summary>
        /// Static, so the playlist outlives this page instance; it is also the list box's
        /// ItemsSource, which is why list indexes and list box indexes line up.
        /// </summary>
        public static List<Song> lstMySongs = new List<Song>();
        #endregion


        // Constructor
        public MainPage()
        {
            InitializeComponent();
            try
            {
                // PhoneLightThemeVisibility is the platform theme resource that is Visible under
                // the light theme, and it chooses between the two logo images.
                Visibility visibility = (Visibility)Application.Current.Resources["PhoneLightThemeVisibility"];
                if (visibility == Visibility.Visible)
                {
                    BitmapImage bitmapImage = new BitmapImage(new Uri("/Images/alrivialogo_white.png", UriKind.Relative));
                    image1.Source = bitmapImage;
                }
                else
                {
                    BitmapImage bitmapImage = new BitmapImage(new Uri("/Images/alrivialogo_black.png", UriKind.Relative));
                    image1.Source = bitmapImage;
                }

                //Setup dispatch timer to check the state of the media player
                //Required for XNA apps
                dt = new DispatcherTimer();
                // FrameworkDispatcher.Update must be called regularly for XNA events such as
                // MediaStateChanged to be raised; errors from it are discarded so the timer keeps
                // ticking.
                dt.Interval = TimeSpan.FromMilliseconds(250);
                dt.Tick += (s, e) =>
                {
                    try
                    {
                        FrameworkDispatcher.Update();
                    }
                    catch { }
                };
                dt.Start();
                MediaPlayer.MediaStateChanged += new EventHandler<EventArgs>(MediaPlayer_MediaStateChanged);
                //Set application name and version 
                textBlockAbout.Text = "My Music Search " + Assembly.GetExecutingAssembly().FullName.Split(',')[1];
            }
            catch (Exception ex)
            {
                // Returning here skips hooking Loaded, so the sleep timer is then never created.
                MessageBox.Show("Error: " + ex.Message);
                return;
            }

            Loaded += new RoutedEventHandler(OnLoaded);
        }

        #region "Lock Screen"
        /// <summary>
        /// Asks whether the app may run under the lock screen and, when allowed, disables
        /// application idle detection so the sleep timer keeps ticking while locked. A stored "1"
        /// in the AllowIdle setting disables it without asking; "0" asks again and stores "1" on
        /// OK. With no stored value it asks, and only OK adds the key, so Cancel means the question
        /// comes back on the next call.
        /// </summary>
        public void AllowAppBehindLockscreen()
        {
            try
            {
                IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
                if (settings.Contains("AllowIdle"))
                {
                    string strAllowIdle = IsolatedStorageSettings.ApplicationSettings["AllowIdle"].ToString();
                    if (strAllowIdle == "0")
                    {
                        if (MessageBox.Show("The sleep timer will only work if the app is allowed to run while the lockscreen is enabled. Allow app to run behind the lockscreen?", "Sleep Timer", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                        {
                            settings["AllowIdle"] = "1";
                            PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
                        }
                    }
                    else
                        PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
                }
                else
                {
                    if (MessageBox.Show("The sleep timer will only work if the app is allowed to run while the lockscreen is enabled. Allow app to run behind the lockscreen?", "Sleep Timer", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        settings.Add("AllowIdle", "1");
                        PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Same prompt and effect as AllowAppBehindLockscreen, but it neither reads nor stores the
        /// AllowIdle setting.
        /// </summary>
        public void AllowAppBehindLockscreenNoSave()
        {
            try
            {
                if (MessageBox.Show("The sleep timer will only work if the app is allowed to run while the lockscreen is enabled. Allow app to run behind the lockscreen?", "Sleep Timer", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
                }
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// Rebuilds lstMySongs from the whole library by case-insensitive substring match on the
        /// field picked by the radio buttons: 1 for song name, 2 for album, 3 for artist. It then
        /// plays the first match. For example, "love" becomes "LOVE" and matches a title "Lovely
        /// Day". An empty search box, or any call before the first Enter, leaves the current list
        /// alone.
        /// </summary>
        public void SearchForSongs()
        {
            try
            {
                if (!bolFirstLoad && txtSearch.Text != "")
                {
                    // Moves focus away from the search box, which closes the on-screen keyboard.
                    listBoxGuide.Focus();
                    lstMySongs.Clear();
                    // The list is the same object the list box already shows, and List<T> raises
                    // no change notifications, so ItemsSource is cleared here and set again after
                    // filling to make the list box refresh.
                    listBoxGuide.ItemsSource = null;
                    string strSearch = txtSearch.Text.ToUpper();
                    string strComparison;
                    MediaLibrary library = new MediaLibrary();
                    foreach (Song song in library.Songs)
                    {
                        if (radioButton1.IsChecked == true)
                        {
                            strComparison = song.Name.ToUpper();
                            if (strComparison.Contains(strSearch))
                            {
                                lstMySongs.Add(song);
                            }
                        }
                        if (radioButton2.IsChecked == true)
                        {
                            strComparison = song.Album.Name.ToUpper();
                            if (strComparison.Contains(strSearch))
                            {
                                lstMySongs.Add(song);
                            }
                        }
                        if (radioButton3.IsChecked == true)
                        {
                            strComparison = song.Artist.Name.ToUpper();
                            if (strComparison.Contains(strSearch))
                            {
                                lstMySongs.Add(song);
                            }
                        }


                    }

                    // With no matches the list stays empty, the list box shows nothing, and
                    // whatever is playing keeps playing.
                    if (lstMySongs.Count > 0)
                    {
                        listBoxGuide.ItemsSource = lstMySongs;
                        intPlayIndex = 0;
                        sngMySong = lstMySongs[intPlayIndex];
                        LoadSongInfo();
                        PlaySong();
                        AddToHubHistory();
                    }
                    else
                        intPlayIndex = 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }

        }//SearchForSongs

        /// <summary>
        /// With a playSong query value, it finds the first library song whose name matches and
        /// queues it to play on Loaded. Without one, it takes over a track that is already playing.
        /// In both cases it then refreshes the labels.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            try
            {
                MediaLibrary mediaLibrary = new MediaLibrary();
                if (NavigationContext.QueryString.ContainsKey(strSongKey))
                {
                    string selectedSong = NavigationContext.QueryString[strSongKey];
                    // Read once, so a return to the page doesn't replay the bookmark.
                    NavigationContext.QueryString.Remove(strSongKey);
                    foreach (Song song in mediaLibrary.Songs)
                    {
                        // string.Compare is case-sensitive, so the name must match exactly as
                        // stored in the history item.
                        if (string.Compare(selectedSong, song.Name) == 0)
                        {
                            sngMySong = song;
                            // The song is appended to the existing static list, and intPlayIndex
                            // is left unchanged.
                            lstMySongs.Add(sngMySong);
                            break;
                        }
                    }
                    // Set even when no song matched; Loaded then replays the previous sngMySong,
                    // if there is one.
                    bolBookmarked = true;
                }
                else
                {
                    if (MediaPlayer.State == MediaState.Playing)
                    {
                        // Takes over a track that is already playing, and adds it to the list
                        // unless it is there already.
                        sngMySong = MediaPlayer.Queue.ActiveSong;
                        if (!lstMySongs.Contains(sngMySong))
                            lstMySongs.Add(sngMySong);
                    }
                }
                LoadSongInfo();
                base.OnNavigatedTo(e);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
        }//OnNavigatedTo


        #region "Hub Recently Played"
        /// <summary>
        /// Writes the current song to the phone's recently played media history. The song name goes
        /// into PlayerContext under strSongKey, so opening that entry launches the page with the
        /// name in the query string for OnNavigatedTo.
        /// </summary>
        private void AddToHubHistory()
        {

            try
            {
                if (sngMySong != null)
                {
                    Microsoft.Devices.MediaHistoryItem item = new Microsoft.Devices.MediaHistoryItem();
                    item.Title = sngMySong.Name;
                    item.Source = "";
                    item.ImageStream = sngMySong.Album.GetThumbnail();

                    // Songs whose album has no thumbnail use a bundled placeholder image.
                    if (item.ImageStream == null)
                    {
                        System.Windows.Resources.StreamResourceInfo imageStreamResource = System.Windows.Application.GetResourceStream(new Uri("AlbumThumbnailPlaceholder.png", UriKind.Relative));
                        item.ImageStream = imageStreamResource.Stream;
                    }
                    item.PlayerContext[strSongKey] = sngMySong.Name;
                    Microsoft.Devices.MediaHistory mHistory = Microsoft.Devices.MediaHistory.Instance;
                    mHistory.WriteRecentPlay(item);
                    // Disposed only after WriteRecentPlay has used the stream.
                    item.ImageStream.Dispose();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
        }
        #endregion

        #region Button Events
        //Next track
        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                // Going past the end clamps back to the last index without playing; for example,
                // with 5 songs index 4 becomes 5 and is reset to 4.
                intPlayIndex = intPlayIndex + 1;
                if (intPlayIndex < lstMySongs.Count)
                {
                    sngMySong = lstMySongs[intPlayIndex];
                    LoadSongInfo();
                    PlaySong();
                    AddToHubHistory();
                }
                else
                    intPlayIndex = lstMySongs.Count - 1;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }

        }//btnNext_Click

        private void btnPlay_Click(object sender, EventArgs e)
        {
            try
            {
                // Playing pauses, Paused resumes, and Stopped starts again from the first track of
                // the list. If the list is empty, Stopped fills it with the whole library first.
                switch (MediaPlayer.State)
                {
                    case MediaState.Playing:
                        // Marks the pause as the user's own so the state-change handler does not
                        // skip to the next track.
                        bolUserPaused = true;
                        PausePlayingSong();
                        break;
                    case MediaState.Stopped:
                        bolUserPaused = false;
                        if (lstMySongs.Count > 0)
                        {
                            intPlayIndex = 0;
                            sngMySong = lstMySongs[intPlayIndex];
                            LoadSongInfo();
                            PlaySong();
                            AddToHubHistory();
                        }
                        else
                        {
                            // The list is already empty here; it is then filled with every library
                            // song in library order.
                            lstMySongs.Clear();
                            MediaLibrary library = new MediaLibrary();
                            foreach (Song song in library.Songs)
                            {
                                lstMySongs.Add(song);
                            }

                            if (lstMySongs.Count > 0)
                            {
                                intPlayIndex = 0;
                                listBoxGuide.ItemsSource = lstMySongs;
                                sngMySong = lstMySongs[intPlayIndex];
                                LoadSongInfo();
                                PlaySong();
                                AddToHubHistory();
                            }
                        }
                        break;
                    case MediaState.Paused:
                        bolUserPaused = false;
                        ResumeSong();
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }

        }//btnPlay_Click

        private void btnPrev_Click(object sender, EventArgs e)
        {
            try
            {
                // Clamping at 0 makes Prev on the first track restart that track.
                intPlayIndex = intPlayIndex - 1;
                if (intPlayIndex < 0)
                    intPlayIndex = 0;
                // Guards an empty list, where index 0 does not exist.
                if (intPlayIndex < lstMySongs.Count)
                {
                    sngMySong = lstMySongs[intPlayIndex];
                    LoadSongInfo();
                    PlaySong();
                    AddToHubHistory();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }

        }//btnPrev_Click

        /// <summary>
        /// Toggles the sleep countdown. Starting it also makes sure music is playing, using the
        /// same Stopped and Paused handling as the play button, then starts the minute timer if the
        /// countdown text is a number and asks about running under the lock screen.
        /// </summary>
        private void btnSleep_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (timer.IsEnabled)
                {
                    timer.Stop();
                    btnSleep.Content = "Start";
                }
                else
                {
                    switch (MediaPlayer.State)
                    {
                        case MediaState.Playing:
                            bolUserPaused = false;
                            break;
                        case MediaState.Stopped:
                            bolUserPaused = false;
                            if (lstMySongs.Count > 0)
                            {
                                intPlayIndex = 0;
                                sngMySong = lstMySongs[intPlayIndex];
                                LoadSongInfo();
                                PlaySong();
                                AddToHubHistory();
                            }
                            else
                            {
                                lstMySongs.Clear();
                                MediaLibrary library = new MediaLibrary();
                                foreach (Song song in library.Songs)
                                {
                                    lstMySongs.Add(song);
                                }

                                if (lstMySongs.Count > 0)
                                {
                                    intPlayIndex = 0;
                                    listBoxGuide.ItemsSource = lstMySongs;
                                    sngMySong = lstMySongs[intPlayIndex];
                                    LoadSongInfo();
                                    PlaySong();
                                    AddToHubHistory();
                                }
                            }
                            break;
                        case MediaState.Paused:
                            bolUserPaused = false;
                            ResumeSong();
                            break;
                    }


                    // The parsed value only checks the text; OnTick reads the text box again each
                    // minute, and zero or negative values are accepted. For example, "0" becomes
                    // -1 on the first tick, and playback stops one minute after Start.
                    int iTimeout;

                    bool isValid = int.TryParse(txtCountdown.Text, out iTimeout);

                    if (isValid)
                    {
                        timer.Start();
                        btnSleep.Content = "Stop";
                        AllowAppBehindLockscreen();
                    }
                    else
                    {
                        MessageBox.Show("Please enter a valid number");
                        // Resets bad input to "0", but the timer is not started.
                        txtCountdown.Text = "0";
                    }
                }
            }
            catch
            {
            }

        }//btnSleep_Click

        private void btnStop_Click(object sender, EventArgs e)
        {
            try
            {
                StopPlayingSong();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
        }//btnStop_Click

        /// <summary>
        /// Plays the tapped list entry and switches to the first pivot item. The selected index
        /// maps straight into lstMySongs because that list is the ItemsSource.
        /// </summary>
        private void listBoxGuide_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Setting SelectedIndex to -1 at the end of this handler raises SelectionChanged
                // again; this return ignores that second call.
                if (listBoxGuide.SelectedIndex == -1)
                    return;


                intPlayIndex = listBoxGuide.SelectedIndex;
                if (intPlayIndex < lstMySongs.Count)
                {
                    sngMySong = lstMySongs[intPlayIndex];
                    LoadSongInfo();
                    PlaySong();
                    AddToHubHistory();
                    MyPivot.SelectedIndex = 0;
                }
                else
                    intPlayIndex = lstMySongs.Count - 1;

                // Clearing the selection lets a second tap on the same entry raise
                // SelectionChanged again.
                listBoxGuide.SelectedIndex = -1;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }

        }//listBoxGuide_SelectionChanged

        #endregion



        /// <summary>
        /// Shows the current song's name, album, artist and album art, and uses a bundled
        /// placeholder when the album has no art.
        /// </summary>
        private void LoadSongInfo()
        {

            try
            {
                if (sngMySong != null)
                {
                    txtSongName.Text = sngMySong.Name;
                    txtAlbumName.Text = sngMySong.Album.Name;
                    txtArtistName.Text = sngMySong.Artist.Name;

                    System.IO.Stream stream = sngMySong.Album.GetAlbumArt();
                    if (stream == null)
                    {
                        System.Windows.Resources.StreamResourceInfo imageStreamResource = System.Windows.Application.GetResourceStream(new Uri("AlbumArtPlaceholder.png", UriKind.Relative));
                        stream = imageStreamResource.Stream;
                    }
                    BitmapImage image = new BitmapImage();
                    image.SetSource(stream);
                    // Disposed after SetSource has read it into the bitmap.
                    stream.Dispose();

                    imgAlbumArt.Source = image;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
        }//LoadSongInfo

        /// <summary>
        /// A Paused state that the user didn't cause is taken as the end of the track, and the next
        /// list entry plays. After the last entry it stops and clamps the index; for example, with
        /// 3 songs index 2 becomes 3, playback stops, and the index returns to 2. Exceptions are
        /// discarded.
        /// </summary>
        void MediaPlayer_MediaStateChanged(object sender, EventArgs e)
        {
            try
            {
                switch (MediaPlayer.State)
                {
                    case MediaState.Playing:
                        break;
                    case MediaState.Stopped:
                        break;
                    case MediaState.Paused:
                        if (!bolUserPaused)
                        {
                            intPlayIndex = intPlayIndex + 1;
                            if (intPlayIndex < lstMySongs.Count)
                            {
                                sngMySong = lstMySongs[intPlayIndex];
                                LoadSongInfo();
                                PlaySong();
                                AddToHubHistory();
                            }
                            else
                            {
                                StopPlayingSong();
                                intPlayIndex = lstMySongs.Count - 1;
                            }
                        }
                        break;
                }
            }
            catch
            {

            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // This is a one-minute tick, so the countdown has whole-minute resolution. The
                // first decrement happens a full minute after Start.
                // Loaded fires again on each return to the page, so the timer is made once.
                if (timer == null)
                {
                    timer = new DispatcherTimer { Interval = TimeSpan.FromMinutes(1) };
                    timer.Tick += OnTick;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The countdown text box holds the remaining minutes and each tick subtracts one; for
        /// example, "30" becomes "29". Text that is not a number counts as 0 and ends the countdown
        /// at once.
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            try
            {
                int iMinutes = 0;
                bool isValid = int.TryParse(txtCountdown.Text, out iMinutes);

                if (isValid)
                {
                    iMinutes = iMinutes - 1;
                }
                else
                {
                    iMinutes = 0;
                }

                txtCountdown.Text = iMinutes.ToString();

                if (iMinutes <= 0)
                {
                    // Stopping dt also stops the XNA pump until PlaySong starts it again; the box
                    // is then reset to the default of 30 minutes.
                    dt.Stop();
                    timer.Stop();
                    StopPlayingSong();
                    btnSleep.Content = "Start";
                    txtCountdown.Text = "30";
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pauses only from the Playing state and turns the play/pause button back to its play
        /// icon.
        /// </summary>
        private void PausePlayingSong()
        {
            try
            {
                if (MediaPlayer.State == MediaState.Playing)
                {
                    MediaPlayer.Pause();
                    // The third application bar button is treated as play/pause here and in
                    // PlaySong, ResumeSong and StopPlayingSong, so the bar's button order must not
                    // change.
                    ApplicationBarIconButton btnPlay = (this.ApplicationBar.Buttons[2] as ApplicationBarIconButton);
                    btnPlay.IconUri = new Uri("/Images/appbar.transport.play.rest.png", UriKind.Relative);
                    btnPlay.Text = "play";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
        }//PausePlayingSong

        /// <summary>
        /// Refreshes the labels, and plays a song reached through a history entry once, clearing
        /// the flag so later loads don't replay it.
        /// </summary>
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadSongInfo();
                if (bolBookmarked)
                {
                    PlaySong();
                    bolBookmarked = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }

        }//PhoneApplicationPage_Loaded

        /// <summary>
        /// Plays sngMySong and sets the button to pause. It restarts the XNA pump if the sleep
        /// countdown stopped it, and clears bolUserPaused before playing so the following state
        /// changes are not read as a user pause.
        /// </summary>
        private void PlaySong()
        {
            try
            {
                if (sngMySong != null)
                {
                    if (!dt.IsEnabled)
                        dt.Start();

                    bolUserPaused = false;
                    MediaPlayer.Play(sngMySong);
                    ApplicationBarIconButton btnPlay = (this.ApplicationBar.Buttons[2] as ApplicationBarIconButton);
                    btnPlay.IconUri = new Uri("/Images/appbar.transport.pause.rest.png", UriKind.Relative);
                    btnPlay.Text = "pause";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
        }//PlaySong

        /// <summary>
        /// Each radio button reruns the search on its own field; before the first Enter this does
        /// nothing.
        /// </summary>
        private void radioButton1_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SearchForSongs();
            }
            catch
            {
            }
        }

        private void radioButton2_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SearchForSongs();
            }
            catch
            {
            }
        }

        private void radioButton3_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SearchForSongs();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resumes from any state other than Playing and sets the button back to its pause icon.
        /// </summary>
        private void ResumeSong()
        {
            try
            {
                if (MediaPlayer.State != MediaState.Playing)
                {
                    MediaPlayer.Resume();
                    ApplicationBarIconButton btnPlay = (this.ApplicationBar.Buttons[2] as ApplicationBarIconButton);
                    btnPlay.IconUri = new Uri("/Images/appbar.transport.pause.rest.png", UriKind.Relative);
                    btnPlay.Text = "pause";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
        }//ResumeSong

        /// <summary>
        /// Skipped when already stopped, so repeated calls from the sleep timer and the end of the
        /// list do nothing extra.
        /// </summary>
        private void StopPlayingSong()
        {
            try
            {
                if (MediaPlayer.State != MediaState.Stopped)
                {
                    MediaPlayer.Stop();
                    ApplicationBarIconButton btnPlay = (this.ApplicationBar.Buttons[2] as ApplicationBarIconButton);
                    btnPlay.IconUri = new Uri("/Images/appbar.transport.play.rest.png", UriKind.Relative);
                    btnPlay.Text = "play";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
        }//StopPlayingSong

        #region "Events"
        /// <summary>
        /// Copies the tapped album name into the search box, switches to the search pivot and
        /// focuses the box; the search itself runs only on Enter.
        /// </summary>
        private void txtAlbumName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                txtSearch.Text = txtAlbumName.Text;
                MyPivot.SelectedIndex = 1;
                txtSearch.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Same as the album label, using the artist name.
        /// </summary>
        private void txtArtistName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                txtSearch.Text = txtArtistName.Text;
                MyPivot.SelectedIndex = 1;
                txtSearch.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
        }

        private void txtCountdown_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Strips unwanted characters after each key; decimals are not allowed, so commas
                // are removed as well.
                ValidNumberInput(sender as TextBox, false);
            }
            catch
            {
            }
        }

        private void txtSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                txtSearch.SelectAll();
            }
            catch
            { }
        }

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Either key test starts the search; the first one also clears bolFirstLoad for
                // good, which enables searches from the radio buttons.
                if (Key.Enter == e.Key || e.PlatformKeyCode == 0x0A)
                {
                    bolFirstLoad = false;
                    SearchForSongs();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Same as the album label, using the song name.
        /// </summary>
        private void txtSongName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                txtSearch.Text = txtSongName.Text;
                MyPivot.SelectedIndex = 1;
                txtSearch.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
        }

        #region "Free-Text Validation Utilities"        
        /// <summary>
        /// Removes the listed symbols, and commas too when decimals are not allowed. It then keeps
        /// at most one comma by cutting the text at the last comma, so "1,2,3" becomes "1,2". Other
        /// letters and digits are left alone.
        /// </summary>
        private void ValidNumberInput(TextBox textBoxControl, bool allowDecimals)
        {
            // Remove these characters first

            try
            {
                string[] charactersToRemove = { "*", "#", ".", "(", ")", "x", "-", "+", " ", "@" };

                // Remove decimal place?
                if (!allowDecimals)
                {
                    Array.Resize(ref charactersToRemove, charactersToRemove.Length + 1);
                    charactersToRemove[charactersToRemove.Length - 1] = ",";
                }

                // Remove all invalid characters
                foreach (string character in charactersToRemove)
                    textBoxControl.Text = textBoxControl.Text.Replace(character, "");

                // Make sure there's only 1 (if applicable) decimal place
                int firstCommaIndex = textBoxControl.Text.IndexOf(",");
                int lastCommaIndex = textBoxControl.Text.LastIndexOf(",");

                if (firstCommaIndex != lastCommaIndex)
                    textBoxControl.Text = textBoxControl.Text.Remove(lastCommaIndex);

                // Changing Text moves the caret, so it is put back at the end for further typing.
                textBoxControl.SelectionStart = textBoxControl.Text.Length;
            }
            catch
            { }
        }
        #endregion
        #endregion

        /// <summary>
        /// Opens a Marketplace search with a fixed search term when the logo is tapped.
        /// </summary>
        private void image1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                MarketplaceSearchTask query = new MarketplaceSearchTask();
                query.SearchTerms = "alrivia";
                query.Show();
            }
            catch
            {
            }
        }
    }//MainPage
}
