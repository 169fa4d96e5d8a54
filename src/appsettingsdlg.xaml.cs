using System;
using System.Windows;
using System.Windows.Controls;

namespace WebsiteSecurityMonitor
{
    public partial class AppSettingsDlg : Window
    {
        private AppSettings settings { get; set; }

        private IToolsHelper Helper = new ToolsHelper();

        /// <summary>
        /// Edits the passed object in place; Cancel leaves it unchanged because fields are written
        /// only on OK.
        /// </summary>
        public AppSettingsDlg(AppSettings _settings)
        {
            InitializeComponent();

            // Get Settings
            settings = _settings;

            tbNumberOfThreads.Text = settings.NumberOfThreads.ToString();
            tbPageSize.Text = settings.PageSizeMax.ToString();
            tbPageSpeed.Text = settings.PageSpeedMin.ToString();

            cbIgnoreWWW.IsChecked = settings.IgnoreWWW;
            // Partner sites are edited in the "Trusted sites" box as one string.
            tbTrustedSites.Text = Helper.ListToString(settings.PartnerSites);
            
            tbStopWords.Text = Helper.ListToString(settings.StopWords);

            cbCheckInappropriateContent.IsChecked = settings.CheckInappropriateContent;            
        }

        /// <summary>
        /// Convert.ToInt32 throws on non-numeric or out-of-range text before any field is written,
        /// and then nothing is saved and the dialog stays open.
        /// </summary>
        private void bnOK_Click(object sender, RoutedEventArgs e)
        {
            int nNumberOfThreads = Convert.ToInt32(tbNumberOfThreads.Text);
            int nPageSizeMax = Convert.ToInt32(tbPageSize.Text);
            int nPageSpeedMin = Convert.ToInt32(tbPageSpeed.Text);

            // Put settings back to list
            settings.NumberOfThreads = nNumberOfThreads;
                        
            settings.PageSizeMax = nPageSizeMax;
            settings.PageSpeedMin = nPageSpeedMin;

            // IsChecked.Value assumes a two-state checkbox; a null state would throw.
            settings.IgnoreWWW = cbIgnoreWWW.IsChecked.Value;            
            settings.PartnerSites = Helper.StringToList(tbTrustedSites.Text);

            settings.StopWords = Helper.StringToList(tbStopWords.Text);

            settings.CheckInappropriateContent = cbCheckInappropriateContent.IsChecked.Value; 

            // Saved to disk before the dialog closes with a positive result; if the file cannot be
            // written, the user is told and the dialog stays open.
            if (!AppSettings.SaveSettings(settings))
            {
                MessageBox.Show("Unable to save the settings file.");
                return;
            }
            this.DialogResult = true;
        }


    }
}
