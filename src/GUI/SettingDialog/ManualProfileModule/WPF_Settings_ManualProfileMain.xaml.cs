/*
 * Shows the manual profiles of a settings object as a vertical list of profile editors, each
 * followed by a separator, with one shared add button at the end. Adding, removing, moving up and
 * moving down first change tmpUserSettings.ManualProfiles in place and then rebuild the whole
 * panel through fillProfileList. On those rebuilds, rows whose position differs from the previous
 * layout fade in. Each profile editor is given a reference to this page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

using MSMTray.Settings;

namespace MSMTray.GUI.SettingDialog.ManualProfileModule
{
    /// <summary>
    /// Interaction logic for WPF_Settings_ManualProfileMain.xaml
    /// </summary>
    public partial class WPF_Settings_ManualProfileMain : UserControl
    {
        /// <summary>
        /// The settings object whose ManualProfiles list is edited in place; stays null with the
        /// parameterless constructor.
        /// </summary>
        private UserSettings tmpUserSettings = null;

        /// <summary>
        /// Created once in the constructor and re-added at the end of the panel on every rebuild,
        /// so its click handler is attached only once.
        /// </summary>
        private Button buttonAddProfile = null;
        
        /// <summary>
        /// Leaves tmpUserSettings and the add button null and fills no list.
        /// </summary>
        public WPF_Settings_ManualProfileMain()
        {
            InitializeComponent();
        }
        
        public WPF_Settings_ManualProfileMain(UserSettings tmpUserSettings)
        {
            this.tmpUserSettings = tmpUserSettings;

            InitializeComponent();
            
            this.buttonAddProfile = new Button();
            this.buttonAddProfile.Content = "Add New Profile";
            this.buttonAddProfile.Margin = new Thickness(10, 5, 10, 5);
            this.buttonAddProfile.Height = 25;
            this.buttonAddProfile.Click += new RoutedEventHandler(buttonAddProfile_Click);
            
            // The first fill plays no animation because there is no earlier layout to compare
            // against.
            this.fillProfileList(false);
        }
        
        private void fillProfileList(bool playAnimation)
        {
            // Order of the profiles shown before the rebuild, captured before the panel is cleared
            // so moved rows can be detected; it stays empty when no animation is wanted.
            List<ManualProfile> backupOldList = new List<ManualProfile>();
            
            if(playAnimation == true)
            {
                foreach(Object obj in this.stackPanel_profile.Children)
                {
                    if(obj is GUI.SettingDialog.ManualProfileModule.WPF_Settings_Profil)
                    {
                        backupOldList.Add(((GUI.SettingDialog.ManualProfileModule.WPF_Settings_Profil)obj).P);
                    }
                }
            }
            
            // Clears every child, the add button included; the button is appended again at the
            // end.
            this.stackPanel_profile.Children.RemoveRange(0, this.stackPanel_profile.Children.Count);
            
            Separator spr = null;
            
            int counter = 0;
            foreach(ManualProfile p in tmpUserSettings.ManualProfiles)
            {

               GUI.SettingDialog.ManualProfileModule.WPF_Settings_Profil profilDialog = new GUI.SettingDialog.ManualProfileModule.WPF_Settings_Profil(p, this);
               this.stackPanel_profile.Children.Add(profilDialog);

               spr = new Separator();
               spr.Width = 450;
               spr.Padding = new Thickness(3);
               this.stackPanel_profile.Children.Add(spr);

               if (playAnimation == true)
               {
                   // Animates when the profile's old index differs from its new one. Example:
                   // A,B,C after moving C up becomes A,C,B, so C (2→1) and B (1→2) fade in and A
                   // does not. A new profile is absent from the old list, so IndexOf gives -1 and
                   // it always animates.
                   if (backupOldList.IndexOf(profilDialog.P) != counter)
                   {
                       var myUniqueName = "UniqueName" + Guid.NewGuid().ToString("N");
                       // The storyboard finds its target by name, so each animated row gets a
                       // fresh GUID-based name registered on itself.
                       profilDialog.RegisterName(myUniqueName, profilDialog);

                       DoubleAnimation myHorizontalStartUpAnimation = new DoubleAnimation();
                       myHorizontalStartUpAnimation.From = 0.0;
                       myHorizontalStartUpAnimation.To = 1.0;
                       myHorizontalStartUpAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(1000));

                       Storyboard.SetTargetName(myHorizontalStartUpAnimation, myUniqueName);
                       Storyboard.SetTargetProperty(myHorizontalStartUpAnimation, new PropertyPath(Button.OpacityProperty));

                       Storyboard myHorizontalStartUpStoryboard = new Storyboard();
                       myHorizontalStartUpStoryboard.Children.Add(myHorizontalStartUpAnimation);

                       // Begin is given the row itself so the registered name resolves in its
                       // scope; opacity goes from 0 to 1 over one second.
                       myHorizontalStartUpStoryboard.Begin(profilDialog);
                   }
               }

               counter++;
            }

            this.stackPanel_profile.Children.Add(buttonAddProfile); 
        }
        
        public void addNewProfile()
        {
            // A new profile starts with an empty name and 10, and is appended at the end of the
            // list.
            this.tmpUserSettings.ManualProfiles.Add(new ManualProfile("", 10));
            this.fillProfileList(true);
        }
        
        public void removeProfile(ManualProfile p)
        {
            this.tmpUserSettings.ManualProfiles.Remove(p);
            this.fillProfileList(true);
        }
        
        public void profileUp(ManualProfile p)
        {
            if(this.tmpUserSettings.ManualProfiles.IndexOf(p) > 0 )
            {
                // Reversing the two elements that start just before p swaps p with its
                // predecessor. Example: p at index 3 reverses indexes 2–3, and p ends at 2. The
                // first profile fails the check, as does an absent one (IndexOf -1), so nothing
                // happens for them.
                this.tmpUserSettings.ManualProfiles.Reverse(
                        this.tmpUserSettings.ManualProfiles.IndexOf(p) - 1,
                        2);
                        
                this.fillProfileList(true);
            }            
        }
        
        public void profileDown(ManualProfile p)
        {
            // The last profile cannot move down, so this guard leaves it in place.
            if(this.tmpUserSettings.ManualProfiles.IndexOf(p) < this.tmpUserSettings.ManualProfiles.Count-1 )
            {
                // Reversing the two elements that start at p swaps p with its successor. Example:
                // p at index 1 reverses indexes 1–2.
                this.tmpUserSettings.ManualProfiles.Reverse(
                        this.tmpUserSettings.ManualProfiles.IndexOf(p),
                        2);
                        
                this.fillProfileList(true);
            }
        }
        
        private void buttonAddProfile_Click(Object sender, RoutedEventArgs e)
        {
            this.addNewProfile();
        }
    }
}
