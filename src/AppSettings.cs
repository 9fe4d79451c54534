/*
 * Reads and writes per-user key/value settings held in the cached list App.AppProperties, matching
 * entries on key, password and a Guid stored as text. The getters return an empty string when
 * nothing matches. SaveSettings replaces an entry by deleting any match and then saving. In this
 * class the cached list is replaced only by RefreshSettings, so a save or removal shows up in
 * lookups only after RefreshSettings runs.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using newDiary.Model;

namespace newDiary
{
    public class AppSettings
    {
		public static string GetAppSettings(string strKey, string Password, Guid userName)
		{
			string strValue = "";
			var PropertyList = App.AppProperties;
			var item = PropertyList.FirstOrDefault(i => i.Key == strKey && i.Password == Password && i.Guid == userName.ToString());
			if (item != null)
			{ strValue = item.Value; }
			else
			{ strValue = ""; }
			return strValue;
		}

		/// <summary>
		/// KeyValue picks the field returned, "Value" or "Key"; any other text returns an empty
		/// string even when an entry matches.
		/// </summary>
		public static string GetAppSettingsKeyOrValue(string strKey, string Password, Guid userName, string KeyValue)
		{
			string strValue = "";
			var PropertyList = App.AppProperties;
			var item = PropertyList.FirstOrDefault(i => i.Key == strKey && i.Password == Password && i.Guid == userName.ToString());
			if (item != null)
			{
                if (KeyValue == "Value")
				{ strValue = item.Value; }
				else if (KeyValue == "Key")
				{ strValue = item.Key; }
			}
			else
			{ strValue = ""; }
			return strValue;
		}

        public static void SaveSettings(AppProperty property)
        {
			// Deleting the matching entry first keeps the save from leaving the old entry beside
			// the new one, provided the cached list is current.
			AppSettings.RemoveSettings(property.Key, property.Password, new Guid(property.Guid));
			App.DAPropertyUtil.SaveProperty(property);
        }

		public static void RemoveSettings(string strKey, string Password, Guid userName)
		{
			var PropertyList = App.AppProperties;
			var item = PropertyList.FirstOrDefault(i => i.Key == strKey && i.Password == Password && i.Guid == userName.ToString());
			if (item != null)
			{
				App.DAPropertyUtil.DeleteProperty(item);
			}
        }

        public static void RefreshSettings()
        {
			var PropertyList = App.DAPropertyUtil.GetAllPropertyItems();
			App.AppProperties = PropertyList;
        }

        public static void RemoveSettings(int intId)
        {
			var PropertyList = App.AppProperties;
			var item = PropertyList.FirstOrDefault(i => i.ID == intId);
			if (item != null)
			{
				App.DAPropertyUtil.DeleteProperty(item);
			}
        }
    }
}
