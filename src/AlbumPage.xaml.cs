/*
 * Shows the pictures of one album for a school user. It loads the album's JSON from a local cache
 * or the API and turns each picture into a list item that carries a download command. OnAppearing
 * runs LoadAlbumData once per page instance, so returning to the page does not fetch again.
 * LoadAlbumData uses the cached content unless it is missing or older than the album's WriteTime.
 * Each item's command hands that picture's URL to the download manager.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using pridelia.Models.Users;
using pridelia.Models.Pictures;
using System.Net.Http;
using Newtonsoft.Json;
using pridelia.Models.Api;
using System.Collections.Generic;
using pridelia.Helper;
using Plugin.DownloadManager;
using Plugin.DownloadManager.Abstractions;
using pridelia.Exception;
using pridelia.Data;
using pridelia.Models.UserInterface;
using pridelia.Models;

namespace pridelia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlbumPage : ContentPage
    {
        /// <summary>
        /// Set only after LoadAlbumData has finished, so later OnAppearing calls skip the load but
        /// still send the message.
        /// </summary>
        private bool pageLoaded;
        private SchoolUser suser;
        private AlbumBean albumBean;
        public AlbumPage(SchoolUser suser, AlbumBean albumBean)
        {
            InitializeComponent();
            this.suser = suser;
            this.albumBean = albumBean;
        }
        protected override async void OnAppearing()
        {
            // Sent on every appearance, not just the first.
            MessagingCenter.Send<AlbumPage>(this, "preventLandScape");
            if (!pageLoaded)
            {
                await LoadAlbumData();
                pageLoaded = true;
            }
        }
        private async Task LoadAlbumData()
        {
            try
            {
                headerLabel.Text = albumBean.Ftitle;
                Album albumRecord = DatabaseHelper.LoadAlbumCache(albumBean.Id);
                // Refetch when nothing is cached or the cached copy is older. For example, a cache
                // written at T1 with an album WriteTime of T2 > T1 is stale.
                if (albumRecord.Content == null || albumRecord.WriteTime < albumBean.WriteTime)
                {
                    // The argument is true only when there is no cached content at all. When the
                    // check returns false, the existing cached content is used as is, even if it
                    // is stale.
                    if (ErrorHandling.CheckConnectivity(albumRecord.Content == null))
                    {
                        string Url = suser.ApiUrl(API.ALBUM, albumBean.Id.ToString(), "");
                        using HttpClient httpClient = new HttpClient();
                        albumBean.Content = await httpClient.GetStringAsync(Url);
                        // Stores the fresh JSON so the next visit can use the cache.
                        DatabaseHelper.UpdateAlbumCache(suser, albumBean);
                    }
                    else
                    {
                        albumBean.Content = albumRecord.Content;
                    }
                }
                else
                {
                    albumBean.Content = albumRecord.Content;
                }
                // Deserialization or null-content failures land in the catch, which handles them
                // with PagePopMode.NORMAL.
                ApiData<PicturesBean> picturesApiData = JsonConvert.DeserializeObject<ApiData<PicturesBean>>(albumBean.Content);
                if (picturesApiData.Entity.Pics.Count == 0)
                {
                    warning.IsVisible = true;
                    warning.Text = StaticData.NO_ITEM_FOUND;
                }
                else
                {
                    List<ImageSourceBean> list = new List<ImageSourceBean>();
                    int index = 0;
                    foreach (PictureBean pb in picturesApiData.Entity.Pics)
                    {
                        // Once the first picture sets albumRecord.Icon, later iterations skip this
                        // block. The icon is therefore saved at most once per load, and never when
                        // the cache already had one.
                        if (albumRecord.Icon == null)
                        {
                            albumRecord.Icon = string.Format("{0}/{1}", suser.School.Url, pb.Img);
                            albumBean.Icon = string.Format("{0}/{1}", suser.School.Url, pb.Img);
                            DatabaseHelper.UpdateAlbumCache(suser, albumBean);
                        }
                        
                        // Index is the 0-based list position. The URL joins the school URL and the
                        // image path, so "base" and "pics/1.jpg" give "base/pics/1.jpg". The image
                        // is cached for StaticData.IMAGE_CACHE_DAYS days. Download_Clicked expects
                        // the command parameter to be this item.
                        ImageSourceBean source = new ImageSourceBean { 
                            Index = index,
                            Uri = string.Format("{0}/{1}", suser.School.Url, pb.Img),
                            Image = new UriImageSource { 
                                Uri=new Uri(string.Format("{0}/{1}", suser.School.Url, pb.Img)),
                                CacheValidity=TimeSpan.FromDays(StaticData.IMAGE_CACHE_DAYS)
                            },
                            Title = pb.Ftitle,
                            CommandClick = new Command(Download_Clicked)
                        };
                        list.Add(source);
                        index++;
                    }
                    picList.ItemsSource = list;
                    // The built list holds its own items, so the deserialized pictures are no
                    // longer needed.
                    picturesApiData.Entity.Pics.Clear();
                }
            }
            catch(System.Exception e)
            {
                await ErrorHandling.HandleException(this, e, PagePopMode.NORMAL);
            }
            finally
            {
                // Runs on success and on failure, so the spinner always stops.
                activityIndicator.IsRunning = false;
                activityIndicator.IsVisible = false;
            }
        }
        private async void Download_Clicked(object sender)
        {
            try
            {
                // Any exception here, or from the cast or download calls, is handled with
                // PagePopMode.NONE, unlike the load path.
                ErrorHandling.CheckConnectivity(true);
                ImageSourceBean imageSource = sender as ImageSourceBean;
                IDownloadManager manager = CrossDownloadManager.Current;
                var file = manager.CreateDownloadFile(imageSource.Uri);
                manager.Start(file, true);
            }
            catch (System.Exception e)
            {
                await ErrorHandling.HandleException(this, e, PagePopMode.NONE);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press; the page is left only through
            // BakBtn_Clicked.
            return true;
        }
        private async void BakBtn_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
