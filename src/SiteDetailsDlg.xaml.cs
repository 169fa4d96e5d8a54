/*
 * Edits one site profile in a window: the constructor copies its fields into the text boxes and
 * into the three rule-direction combo boxes, and the OK handler copies them back. The handler then
 * sets DialogResult to true, which closes a window opened with ShowDialog and makes that call
 * return true.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WebsiteSecurityMonitor
{
    public partial class SiteDetailsDlg : Window
    {
        /// <summary>
        /// Holds the object the constructor was given; OK writes into it.
        /// </summary>
        public SiteProfile profile;

        /// <summary>
        /// Edits the passed profile in place; Cancel leaves it unchanged because fields are written
        /// only on OK.
        /// </summary>
        public SiteDetailsDlg(SiteProfile _profile)
        {
            InitializeComponent();

            profile = _profile;

            tbTitle.Text = profile.Title;
            tbSiteURL.Text = profile.SiteURL;
            // The limit is shown as plain digits, for example -1 as "-1", and OK parses it back.
            tbCheckCountLimit.Text = profile.CheckCountLimit.ToString();
            tbAdClientID.Text = profile.AdClientID;
            tbConsistencyPageURL.Text = profile.ConsistencyPageURL;

            tbManualRule1.Text = profile.ManualRule1;
            // Each rule direction is kept as the index of the chosen combo box entry.
            cbManualRuleDir1.SelectedIndex = profile.ManualRuleDir1;
            tbManualRule2.Text = profile.ManualRule2;
            cbManualRuleDir2.SelectedIndex = profile.ManualRuleDir2;
            tbManualRule3.Text = profile.ManualRule3;
            cbManualRuleDir3.SelectedIndex = profile.ManualRuleDir3;
        }

        /// <summary>
        /// Convert.ToInt32 throws on non-numeric or out-of-range text before any field is written.
        /// </summary>
        private void bnOK_Click(object sender, RoutedEventArgs e)
        {
            int nCheckCountLimit = Convert.ToInt32(tbCheckCountLimit.Text);

            profile.Title = tbTitle.Text;
            profile.SiteURL = tbSiteURL.Text;
            profile.CheckCountLimit = nCheckCountLimit;
            profile.AdClientID = tbAdClientID.Text;
            profile.ConsistencyPageURL = tbConsistencyPageURL.Text;

            profile.ManualRule1 = tbManualRule1.Text;
            profile.ManualRuleDir1 = cbManualRuleDir1.SelectedIndex;
            profile.ManualRule2 = tbManualRule2.Text;
            profile.ManualRuleDir2 = cbManualRuleDir2.SelectedIndex;
            profile.ManualRule3 = tbManualRule3.Text;
            profile.ManualRuleDir3 = cbManualRuleDir3.SelectedIndex;

            // This is reached only after every field has been copied, so a parse failure leaves
            // the window open and the profile unchanged.
            this.DialogResult = true;
        }
    }
}
