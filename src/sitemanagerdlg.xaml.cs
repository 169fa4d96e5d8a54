/*
 * Modal dialog for managing the ProfilesList instance passed in by the caller, so any change is
 * visible to the caller. Profiles can be added, edited with a button or a double-click, and
 * deleted. Edits go through SiteDetailsDlg. After each accepted change the list box is rebound and
 * the whole list is written to XML through ProfilesList.SaveList.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WebsiteSecurityMonitor
{   
    public partial class SiteManagerDlg : Window
    {
        private ProfilesList siteProfiles;

        public SiteManagerDlg(ProfilesList profiles)
        {
            InitializeComponent();
            
            siteProfiles = profiles;
            ApplyDataBinding();
        }

        private void ApplyDataBinding()
        {
            // List<T> raises no change notifications, and assigning the same reference again would
            // not refresh the list box, so the source is cleared first.
            lbProfiles.ItemsSource = null;
            lbProfiles.ItemsSource = siteProfiles;
        }

        private void AddBtn_Click(object sender, RoutedEventArgs e)
        {
            SiteProfile profile = new SiteProfile();
            EditSiteProfile(profile, true);
        }

        private void EditBtn_Click(object sender, RoutedEventArgs e)
        {
            SiteProfile profile = (SiteProfile)lbProfiles.SelectedItem;
            if (profile != null)
            {
                EditSiteProfile(profile, false);
            }
        }

        private void DelBtn_Click(object sender, RoutedEventArgs e)
        {
            SiteProfile profile = (SiteProfile)lbProfiles.SelectedItem;
            if (profile != null)
            {                
                // Deletion happens only on OK; Cancel leaves the list and the file untouched.
                if (MessageBox.Show("Are sure you want to delete the selected site profile?", "Delete Site Profile", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                {
                    siteProfiles.Remove(profile);
                    ApplyDataBinding();
                    ProfilesList.SaveList(siteProfiles);
                }
            }
        }

        /// <summary>
        /// If the details dialog is cancelled or closed, nothing is added, rebound or saved. A new
        /// profile enters the list only after OK.
        /// </summary>
        private void EditSiteProfile(SiteProfile profile, bool blAddToList)
        {
            SiteDetailsDlg dlg = new SiteDetailsDlg(profile);
            bool? dlgResult = dlg.ShowDialog();
            if (dlgResult.HasValue && dlgResult.Value)
            {
                // When a profile is being added, it is the object returned in dlg.profile that is
                // inserted into the list.
                profile = dlg.profile;
                if (blAddToList) siteProfiles.Add(profile);                                
                ApplyDataBinding();
                ProfilesList.SaveList(siteProfiles);
            }
        }

        /// <summary>
        /// A double-click with no selection does nothing.
        /// </summary>
        private void lbProfiles_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SiteProfile profile = (SiteProfile)lbProfiles.SelectedItem;
            if (profile != null)
            {
                EditSiteProfile(profile, false);
            }
        } 
    }
}
