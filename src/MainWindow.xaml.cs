using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using AvalonDock;

namespace WebsiteSecurityMonitor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        #region Members
        private AppSettings appSettings;
        private ProfilesList siteProfiles;
        private DocumentCtrl currentDocument;
        #endregion

        #region Constructor
        public MainWindow()
        {
            InitializeComponent();


            // load the app settings
            appSettings = AppSettings.LoadSettings();

            // if we did not load app settings correctly, provide an empty app settings instance
            if (appSettings == null)
            {
                // AddDefaults fills the fresh instance, so a failed load still yields usable
                // settings rather than an empty set.
                appSettings = new AppSettings();
                appSettings.AddDefaults();
            }

            // load the list of the webiste profiles
            siteProfiles = ProfilesList.LoadList();

            // if we did not load site profiles correctly, provide an empty site profiles array
            if (siteProfiles == null)
            {
                // An empty list keeps the Count and foreach calls in UpdateStartBtn from failing
                // when no saved profiles could be loaded.
                siteProfiles = new ProfilesList();
            }

            // update the 'Start checkings' menu button
            UpdateStartBtn();

            // show the summary docking panel
            ctrlSummary.Activate();
        }
        #endregion

        #region Events
        private void BrowseHome_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // navigate to the product web site
            System.Diagnostics.Process.Start("http://www.vendor-site.example");
        }

        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // show the about dialog
            AboutDlg dlg = new AboutDlg();
            dlg.ShowDialog();
        }
        #endregion

        #region Private
        /// <summary>
        /// Updates the 'Start checkings' menu
        /// </summary>
        private void UpdateStartBtn()
        {
            // The menu is rebuilt from scratch on each call, so a profile removed in the Site
            // Manager also disappears from the menu here.
            this.StartCheckingBtn.Items.Clear();

            // if we have website provides, add each to the menu
            if (siteProfiles.Count > 0)
            {
                foreach (SiteProfile siteProf in siteProfiles)
                {
                    System.Windows.Controls.Ribbon.RibbonMenuItem menuItem = new System.Windows.Controls.Ribbon.RibbonMenuItem();
                    menuItem.Header = siteProf.Title;
                    // The profile travels in Tag so CheckProfile_Click can start that exact site
                    // without looking it up again.
                    menuItem.Tag = siteProf;
                    menuItem.Click += new RoutedEventHandler(CheckProfile_Click);

                    this.StartCheckingBtn.Items.Add(menuItem);
                }
            } else
            {
                System.Windows.Controls.Ribbon.RibbonMenuItem menuItem = new System.Windows.Controls.Ribbon.RibbonMenuItem();
                menuItem.Header = "Please add your websites to the 'Site Manager' and try again.";
                // With no profiles, the single item opens the Site Manager instead of starting a
                // check.
                menuItem.Click += new RoutedEventHandler(SiteManagerBtn_Click);

                this.StartCheckingBtn.Items.Add(menuItem);
            }
        }

        private void CheckProfile_Click(object sender, EventArgs e)
        {
            // get the profile from the tag of the menu
            System.Windows.Controls.Ribbon.RibbonMenuItem menuItem = (System.Windows.Controls.Ribbon.RibbonMenuItem)sender;
            if (menuItem != null)
            {
                // This cast relies on every item that routes here having been built by
                // UpdateStartBtn with a SiteProfile in Tag.
                SiteProfile siteProfile = (SiteProfile)menuItem.Tag;
                if (siteProfile != null) 
                {
                    // enable stop button, disable start button
                    StartCheckingBtn.IsEnabled = false;
                    StopChekingBtn.IsEnabled = true;
                    

                    // create a new docking document window
                    DocumentCtrl ctrlDocument = new DocumentCtrl() { Title = siteProfile.Title };
                    // Both handlers must be attached before ProcessSite runs, or early progress
                    // and selection events would not reach the panes and status bar.
                    ctrlDocument.SelectedPageChanged += new RoutedEventHandler(DocumentCtrl_SelectedPageChanged);
                    ctrlDocument.ProgressUpdate += new RoutedEventHandler(DocumentCtrl_ProgressUpdate);
                    ctrlDocument.Show(this.dockManager);
                    ctrlDocument.Activate();

                    // start site processing within this control
                    ctrlDocument.ProcessSite(siteProfile, appSettings);

                    // remember the current instance
                    currentDocument = ctrlDocument;

                    // update the status bar
                    UpdateStatusBar(ctrlDocument);
                }
            }
        }

        /// <summary>
        /// Updates all dockable panes based on a selected doc control
        /// </summary>
        /// <param name="doc"></param>
        private void UpdatePanes(DocumentCtrl doc)
        {
            // A document with no selected page clears the panes just as a null document does, so
            // stale data from another tab never stays visible.
            if (doc != null && doc.SelectedPage != null)
            {
                // update the pane controls
                ctrlSummary.SetPage(doc.SelectedPage);
                ctrlLinks.SetPageData(doc.SelectedPage.PageLinks);
                ctrlScripts.SetPageData(doc.SelectedPage.PageScripts);
            }
            else
            {
                // no selection, clear the panes
                ctrlSummary.SetPage(null);
                ctrlLinks.SetPageData(null);
                ctrlScripts.SetPageData(null);
            }
        }

        /// <summary>
        /// Updates the status bar items based on a processor
        /// </summary>
        /// <param name="doc"></param>
        private void UpdateStatusBar(DocumentCtrl doc)
        {
            if (doc != null)
            {
                // update the status bar items
                switch (doc.State)
                {
                    case ProcessorState.Ready:
                        sbStatus.Text = "Ready";
                        break;
                    case ProcessorState.Starting:
                        sbStatus.Text = "Starting...";
                        break;
                    case ProcessorState.Analyzing:
                        sbStatus.Text = "Analyzing...";
                        break;
                    case ProcessorState.Stopping:
                        sbStatus.Text = "Stopping...";
                        break;

                }
                // A null text hides the error count entirely while no errors have been recorded.
                sbErrors.Text = (doc.ErrorCount > 0) ? String.Format("Errors: {0}", doc.ErrorCount) : null;
            } else
            {
                // no selection, clear the panes
                sbStatus.Text = "Ready";
                sbErrors.Text = null;
            }
        }



        private void DocumentCtrl_SelectedPageChanged(object sender, RoutedEventArgs e)
        {
            DocumentCtrl ctrlDoc = (DocumentCtrl)sender;
            UpdatePanes(ctrlDoc);
        }

        private void DocumentCtrl_ProgressUpdate(object sender, RoutedEventArgs e)
        {
            DocumentCtrl ctrlDoc = (DocumentCtrl)sender;
            if (ctrlDoc != null)
            {
                // if we're done, re-enable the start check button
                if (ctrlDoc.IsWorking == false)
                {
                    // enable stop button, disable start button
                    StartCheckingBtn.IsEnabled = true;
                    StopChekingBtn.IsEnabled = false;

                    // no more current document since we're not working
                    currentDocument = null;
                }
            }

            // update the status bar
            UpdateStatusBar(ctrlDoc);
        }

        /// <summary>
        /// This expects currentDocument to be set; the Stop button is only enabled while a check is
        /// running.
        /// </summary>
        private void Abort()
        {
            this.StopChekingBtn.IsEnabled = false;
            currentDocument.AbortSite();
            // Clearing the field means a later close of this tab does not abort it a second time.
            currentDocument = null;
        }
        #endregion

        #region Button events
        
        private void StopChekingBtn_Click(object sender, RoutedEventArgs e)
        {
            Abort();
        }


        private void SiteManagerBtn_Click(object sender, RoutedEventArgs e)
        {
            SiteManagerDlg dlg = new SiteManagerDlg(siteProfiles);
            dlg.ShowDialog();

            // The dialog may have added, renamed or removed profiles, so the start menu is rebuilt
            // after it closes.
            UpdateStartBtn();
        }

        private void ProgramSettingsBtn_Click(object sender, RoutedEventArgs e)
        {
            AppSettingsDlg dlg = new AppSettingsDlg(appSettings);
            // The dialog is given the live settings instance, so site checks started later see
            // whatever it changes.
            dlg.ShowDialog();
        }

        private void ToggleState(DockableContent ctrl)
        {
            // toggle hide and view of this control
            if (ctrl.State == DockableContentState.Hidden)
            {
                ctrl.Show();
            } else
            {
                ctrl.Hide();
            }
        }

        private void SummaryBtn_Click(object sender, RoutedEventArgs e)
        {
            ToggleState(ctrlSummary);
        }

        private void LinksBtn_Click(object sender, RoutedEventArgs e)
        {
            ToggleState(ctrlLinks);
        }

        private void ScriptsBtn_Click(object sender, RoutedEventArgs e)
        {
            ToggleState(ctrlScripts);
        }
        #endregion

        #region Docking Manager Events
        
        /// <summary>
        /// Fires when the active tab has been changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dockManager_ActiveDocumentChanged(object sender, EventArgs e)
        {
            // The cast assumes every document in the manager is a DocumentCtrl; a null active
            // document clears the panes and resets the status.
            DocumentCtrl ctrlDoc = (DocumentCtrl)dockManager.ActiveDocument;
            UpdatePanes(ctrlDoc);
            UpdateStatusBar(ctrlDoc);
        }

        /// <summary>
        /// Fires when a tab is being closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dockManager_DocumentClosing(object sender, EventArgs e)
        {
            // The closing tab is taken to be the active document, since that is the only one
            // compared against currentDocument.
            DocumentCtrl ctrlDoc = (DocumentCtrl)dockManager.ActiveDocument;

            // if we're closing the tab with the current processor, 
            // abort it!
            if (ctrlDoc == currentDocument)
            {
                Abort();
            }

            // update the active panes
            UpdatePanes(ctrlDoc);
            UpdateStatusBar(ctrlDoc);
        }
        #endregion

        private void SuggestFeature_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.vendor-site.example/contact-us");
        }

        private void ExitMenu_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void HTTPSubmitter_Click(object sender, RoutedEventArgs e)
        {
            HTTPSubmitterDlg dlg = new HTTPSubmitterDlg();
            dlg.ShowDialog();
        }
    }
}
