using System;

namespace pridelia.Helper
{
	public static class AlbumHelper
	{
		public static async System.Threading.Tasks.Task UpdateAlbumsCache(Models.Users.SchoolUser suser,Models.Frontpage.FrontPage frontpage)
		{
			// Awaited first, so the first-time cache update finishes before any per-album update
			// begins.
			await DatabaseHelper.UpdateAlbumsCacheForTheFirstTime(suser); //First time data update
			// A null album list leaves only the first-time update done.
			if (frontpage.Pinfo.Pagedata.Fpalbums != null)//If there are any albums to store
			{
				foreach(var album in frontpage.Pinfo.Pagedata.Fpalbums)
				{
					DatabaseHelper.UpdateAlbumCache(suser, album);
				}
			}
		}
		
	}
}
