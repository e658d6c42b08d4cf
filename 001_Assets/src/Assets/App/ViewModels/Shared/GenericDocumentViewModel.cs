/*
 * Holds a bound document element and a close command. The command returns to the project list when
 * a user is signed in, or to the login screen otherwise. Two private helpers find a numbered
 * series of files on disk and turn a Resources path into a Noesis image.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;

using Noesis;
using System.IO;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Assets.App.ViewModels.Shared
{
    public class GenericDocumentViewModel : BaseViewModel
    {
        private FrameworkElement document;
        public FrameworkElement Document
        {
            set
            {
                if (this.document != value)
                {
                    this.document = value;
                    this.OnPropertyChanged("Document");
                }
            }
            get { return this.document; }
        }

        public string CLOSE
        {
            get { return Traductions.GetTraduction("FRM_AUTH_CREATE_CANCEL"); }
        }
        
        public DelegateCommand CancelCommand { get; protected set; }
        
        public GenericDocumentViewModel() : base()
        {
            this.CancelCommand = new DelegateCommand(this.Cancel);
        }
        
        private void Cancel(object parameter)
        {
            if (dataController.User.CurrentUser != null)
            {
                this.SendMessageToRendererController("DisplayProjects", null);
            }
            else
            {
                this.SendMessageToRendererController("DisplayLogin", null);
            }
        }
        
        /// <summary>
        /// Starting from firstFile, this counts up the first digit run in pattern, keeping its
        /// zero-padded width, and adds each resulting path while that file exists. Example:
        /// firstFile "doc/page_01.png" with pattern "page_01" gives "01"; it then tries "page_02",
        /// "page_03" and so on, and stops at the first missing file.
        /// </summary>
        private List<string> GetAllFiles(string firstFile, string pattern)
        {
            List<string> files = new List<string>();
            // An empty list is returned when pattern is not in firstFile or contains no digits.
            // firstFile is added only once a digit run is found.
            if (!firstFile.Contains(pattern))
            {
                return files;
            }
            System.Text.RegularExpressions.Match match = (new System.Text.RegularExpressions.Regex("([0-9])+")).Match(pattern);
            CaptureCollection matches = match.Captures;
            if (matches.Count > 0)
            {
                int imageIndex;
                int imageTemp;

                imageIndex = imageTemp = Convert.ToInt16(matches[0].Value);

                files.Add(firstFile);
                while (true)
                {
                    imageTemp++;
                    // PadLeft only widens, so "99" becomes "100" rather than being cut. Replace
                    // swaps every occurrence of the digit run in pattern, not just the first.
                    string nextPattern = ("" + pattern).Replace(matches[0].Value, imageTemp.ToString().PadLeft(matches[0].Value.Length, '0'));
                    string img = ("" + firstFile).Replace(pattern, nextPattern);
                    if (!File.Exists(img))
                    {
                        break;
                    }
                    files.Add(img);
                }
            }
            return files;
        }

        /// <summary>
        /// The path goes unchanged to Resources.Load. When nothing loads as a Texture2D, the image
        /// is returned without a Source.
        /// </summary>
        private Image CreateNoesisImageFromPath(string path)
        {
            Uri imageUri = new Uri(path, System.UriKind.Relative);
            Image tempImage = new Image();
            Texture2D texture = Resources.Load(imageUri.OriginalString) as Texture2D;
            if (texture != null)
            {
                tempImage.Source = new TextureSource(texture);
            }
            return tempImage;
        }
    }
}
