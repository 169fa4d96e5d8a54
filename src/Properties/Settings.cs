/*
 * The partial Settings class adds an empty constructor and two empty handlers for setting-changing
 * and settings-saving events, which the constructor never attaches.
 */
namespace WebsiteSecurityMonitor.Properties {
    
    internal sealed partial class Settings {
        
        public Settings() {
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
    }
}
