/*
 * Groups markup elements whose visibility is decided by one shared delegate. Also provides
 * extension methods that walk a MarkupElement tree depth-first to collect image file names, image
 * data strings or image names from each ImageMarkupElement reached. The walk enters an element's
 * children only when its ContainsImage is true. Where a suffix is passed by reference, its value
 * carries over from one image to the next across the whole tree.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Xml.Schema;
using System.Windows.Resources;
using System.Drawing.Imaging;
using Microsoft.Win32;
using System.Drawing.Printing;
using System.Printing;
using System.Net.NetworkInformation;
using System.IO.Pipes;
using System.Security.Cryptography.X509Certificates;

namespace WinGAEB
{
    namespace DataObjects
    {
        /// <summary>
        /// A list of elements sharing one visibility rule. Each element added through Add gets
        /// GroupIsVisible as its GetGroupVisibility, so it asks the group each time visibility is
        /// queried.
        /// </summary>
        public class VisibilityGroup : List<MarkupElement>
        {
            public delegate Boolean GetVisibleType();
            public GetVisibleType GroupVisibility;

            public bool GroupIsVisible()
            {
                bool myVisible = false;
                // Without a delegate the group counts as hidden.
                if (GroupVisibility != null) myVisible = GroupVisibility();
                return myVisible;
            }

            /// <summary>
            /// This hides List.Add instead of overriding it. An element added through a
            /// List&lt;MarkupElement&gt; reference, AddRange or Insert is stored without the
            /// visibility hook.
            /// </summary>
            new public void Add(MarkupElement item)
            {
                item.GetGroupVisibility = GroupIsVisible;
                base.Add(item);
            }
        }
    }

    // MarkupElementImageHelper is a collection of images generating helper routines
    // They are apllied to MarkupElements
    public static class MarkupElementImageHelper
    {
        // GetImage(s) is used to create a new List of Strings with image file names
        public static List<string> GetImages(this MarkupElement myThis, String path, string prefix, ref int suffix)
        {
            // Stays null unless this element is an image or a descendant yields a name, so callers
            // must handle null. An image element whose GetImage returns null yields an empty list.
            List<String> myReturnValue = null;

            ImageMarkupElement image = myThis as ImageMarkupElement;
            if (image != null)
            {
                myReturnValue = new List<String>();
                // suffix is passed by reference down the recursion, so any change GetImage makes
                // to it is seen by the next image visited.
                string myImage = image.GetImage(path, prefix, ref suffix);
                if (myImage != null) myReturnValue.Add(myImage);
            }
            // Children are entered only when this element's ContainsImage is true, and then only
            // those that are images or contain images themselves. An ImageMarkupElement's own
            // children follow the same rule.
            if (myThis.ContainsImage == true)
            {
                if (myThis.Children != null && myThis.Children.Count > 0)
                {
                    foreach (MarkupElement obj in myThis.Children) 
                    {
                        if (obj is ImageMarkupElement || obj.ContainsImage == true)
                        {
                            List<String> myList = GetImages(obj, path, prefix, ref suffix);
                            if (myList != null && myList.Count > 0)
                            {
                                if (myReturnValue == null) myReturnValue = new List<String>();
                                myReturnValue.AddRange(myList);
                            }
                        }
                    }
                }
            }

            return myReturnValue;
        }

        // iteration overload for image generation without delivery of image data suffix
        public static List<String> GetImages(this MarkupElement myThis, String path)
        {
            // Same walk as the overload above, but images are asked through GetImage(path) and no
            // suffix is threaded through.
            List<String> myReturnValue = null;

            ImageMarkupElement image = myThis as ImageMarkupElement;
            if (image != null)
            {
                myReturnValue = new List<String>();
                string myImage = image.GetImage(path);
                if (myImage != null) myReturnValue.Add(myImage);
            }
            if (myThis.ContainsImage == true)
            {
                if (myThis.Children != null && myThis.Children.Count > 0)
                {
                    foreach (MarkupElement obj in myThis.Children)
                    {
                        if (obj is ImageMarkupElement || obj.ContainsImage == true)
                        {
                            List<String> myList = GetImages(obj, path);
                            if (myList != null && myList.Count > 0)
                            {
                                if (myReturnValue == null) myReturnValue = new List<String>();
                                myReturnValue.AddRange(myList);
                            }
                        }
                    }
                }
            }

            return myReturnValue;
        }

        // iteration overload for data generation without image file name and path
        public static List<String> GetImagesAsString(this MarkupElement myThis)
        {
            // Same walk again, collecting what GetImageAsString returns instead of file names.
            List<String> myReturnValue = null;

            ImageMarkupElement image = myThis as ImageMarkupElement;
            if (image != null)
            {
                myReturnValue = new List<String>();
                string myImage = image.GetImageAsString();
                if (myImage != null) myReturnValue.Add(myImage);
            }
            if (myThis.ContainsImage == true)
            {
                if (myThis.Children != null && myThis.Children.Count > 0)
                {
                    foreach (MarkupElement obj in myThis.Children)
                    {
                        if (obj is ImageMarkupElement || obj.ContainsImage == true)
                        {
                            List<String> myList = GetImagesAsString(obj);
                            if (myList != null && myList.Count > 0)
                            {
                                if (myReturnValue == null) myReturnValue = new List<String>();
                                myReturnValue.AddRange(myList);
                            }
                        }
                    }
                }
            }

            return myReturnValue;
        }

        public static List<string> GiveImageNames(this MarkupElement myThis, string prefix, ref int suffix)
        {
            // Same walk, collecting names from GiveImageName with the shared suffix and no path.
            List<String> myReturnValue = null;

            ImageMarkupElement image = myThis as ImageMarkupElement;
            if (image != null)
            {
                myReturnValue = new List<String>();
                string myImage = image.GiveImageName(prefix, ref suffix);
                if (myImage != null) myReturnValue.Add(myImage);
            }
            if (myThis.ContainsImage == true)
            {
                if (myThis.Children != null && myThis.Children.Count > 0)
                {
                    foreach (MarkupElement obj in myThis.Children)
                    {
                        if (obj is ImageMarkupElement || obj.ContainsImage == true)
                        {
                            List<String> myList = GiveImageNames(obj, prefix, ref suffix);
                            if (myList != null && myList.Count > 0)
                            {
                                if (myReturnValue == null) myReturnValue = new List<String>();
                                myReturnValue.AddRange(myList);
                            }
                        }
                    }
                }
            }

            return myReturnValue;
        }
    }
}
