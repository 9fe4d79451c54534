/*
 * Plain data holder that pairs a title and an icon string with a target Type.
 */
using System;
using Xamarin.Forms;

namespace newDiary.Model
{
    public class MasterPageItem
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public Type TargetType { get; set; }
    }
}
