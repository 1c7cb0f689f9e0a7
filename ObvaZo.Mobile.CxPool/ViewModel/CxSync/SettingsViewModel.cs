/*
 * Holds the settings of a synchronization connection as bindable properties, each raising change
 * notification through SetProperty from the base view model. When built with hasRight true, it
 * reads the stored values from a MandatConfigData instance, builds a masked copy of the password,
 * and maps the stored interval index to a label and a picker position. The table from
 * GetSynchronizationIntervalsDefault links these steps: its Index values are what is stored and
 * its Label values are what is shown. The static GetDefaultSynchronizationStatusIn uses the same
 * table to give other view models the label for the stored index.
 */
using ObvaZo.Mobile.CxPool.CxSync;
using ObvaZo.Mobile.CxPool.Model;
using ObvaZo.Mobile.CxPool.Resx;
using ObvaZo.Mobile.CxPool.ViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ObvaZo.Mobile.CxPool.ViewModel.CxSync
{
    public class SettingsViewModel : BaseViewModel
    {
        private string url;
        private string mandate;
        private string password;
        private string partnerID;
        private int synchronizationIntervalIndex;
        private string associatedWithClient;
        private int selectedSynchronizationIntervalIndex;
        public List<SynchronizationInterval> synchronizationIntervalsDefault;
        public ObservableCollection<string> synchronizationIntervals;

        private string synchronizationInterval = string.Empty;
        private string hiddenPassword = string.Empty;
    
        /// <summary>
        /// With hasRight false, which is the default, nothing is loaded. SynchronizationInterval
        /// and HiddenPassword stay empty, the other strings stay null, and both index properties
        /// stay 0.
        /// </summary>
        public SettingsViewModel(bool hasRight = false)
        {
            if (hasRight)
            {
                var devicePage = new MandatConfigData();
                Url = devicePage.VisibleUrl;
                Mandate = devicePage.Mandat;
                Password = devicePage.Password;
                PartnerID = devicePage.ToPartnerID;
                SynchronizationIntervalIndex = devicePage.IntervalIndex;

                // Adds one asterisk per password character, so a five-character password gives
                // "*****". The real value stays in Password.
                for (int i = 0; i < Password.Length; i++)
                {
                    HiddenPassword += "*";
                }

                SynchronizationIntervalsDefault = GetSynchronizationIntervalsDefault();
                // Picker items are the labels in table order, so a list position is not the stored
                // Index: position 0 is Inactive (Index 0), position 1 is Automatic (Index -1) and
                // position 2 is one minute (Index 1).
                SynchronizationIntervals = new ObservableCollection<string>(SynchronizationIntervalsDefault.Select(s => s.Label).ToList());
                // Finds the label whose Index equals the stored value. If no entry matches,
                // FirstOrDefault yields null and the label becomes null.
                SynchronizationInterval = SynchronizationIntervalsDefault.Where(s => s.Index == SynchronizationIntervalIndex)?.FirstOrDefault()?.Label;
                // Turns the label back into a picker position. For example, stored index 3 gives
                // the five-minute label, which sits at position 4. A null or unmatched label gives
                // -1.
                SelectedSynchronizationIntervalIndex = SynchronizationIntervals.IndexOf(SynchronizationInterval);
            }
        }

        public string Url { get => url; set => SetProperty(ref url, value); }
        public string Mandate { get => mandate; set => SetProperty(ref mandate, value); }
        public string Password { get => password; set => SetProperty(ref password, value); }
        public string PartnerID { get => partnerID; set => SetProperty(ref partnerID, value); }
        public int SynchronizationIntervalIndex { get => synchronizationIntervalIndex; set => SetProperty(ref synchronizationIntervalIndex, value); }
        public string AssociatedWithClient { get => associatedWithClient; set => SetProperty(ref associatedWithClient, value); }
        public int SelectedSynchronizationIntervalIndex { get => selectedSynchronizationIntervalIndex; set => SetProperty(ref selectedSynchronizationIntervalIndex, value); }
        public List<SynchronizationInterval> SynchronizationIntervalsDefault { get => synchronizationIntervalsDefault; set => SetProperty(ref synchronizationIntervalsDefault, value); }
        public ObservableCollection<string> SynchronizationIntervals { get => synchronizationIntervals; set => SetProperty(ref synchronizationIntervals, value); }
        
        public string SynchronizationInterval { get => synchronizationInterval; set => SetProperty(ref synchronizationInterval, value); }
        public string HiddenPassword { get => hiddenPassword; set => SetProperty(ref hiddenPassword, value); }

        /// <summary>
        /// Static, so callers can get the label without building a settings instance. Returns null
        /// when the stored index is not in the table.
        /// </summary>
        public static string GetDefaultSynchronizationStatusIn()
        {
            var devicePage = new MandatConfigData();
            return GetSynchronizationIntervalsDefault().Where(s => s.Index == devicePage.IntervalIndex).FirstOrDefault()?.Label;
        }

        /// <summary>
        /// Builds a new list on each call. Index is a code, not a count of minutes: Index 3 is 5
        /// minutes and Index 10 is 12 hours, while 0 is inactive and -1 is automatic. Labels join a
        /// number with a localized unit from AppResources, using the singular unit for 1 minute and
        /// 1 hour.
        /// </summary>
        private static List<SynchronizationInterval> GetSynchronizationIntervalsDefault()
        {
            return new List<SynchronizationInterval>
            {
                new SynchronizationInterval { Index = 0, Label = AppResources.Inactive },
                new SynchronizationInterval { Index = -1, Label = AppResources.Automatic },
                new SynchronizationInterval { Index = 1, Label = "1 " + AppResources.Minute },
                new SynchronizationInterval { Index = 2, Label = "2 " + AppResources.Minutes },
                new SynchronizationInterval { Index = 3, Label = "5 " + AppResources.Minutes },
                new SynchronizationInterval { Index = 4, Label = "10 " + AppResources.Minutes },
                new SynchronizationInterval { Index = 5, Label = "30 " + AppResources.Minutes },
                new SynchronizationInterval { Index = 6, Label = "1 " + AppResources.Hour},
                new SynchronizationInterval { Index = 7, Label = "2 " + AppResources.Hours},
                new SynchronizationInterval { Index = 8, Label = "4 " + AppResources.Hours},
                new SynchronizationInterval { Index = 9, Label = "8 " + AppResources.Hours},
                new SynchronizationInterval { Index = 10, Label = "12 " + AppResources.Hours}
            };
        }
    }
}
