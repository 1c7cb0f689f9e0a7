/*
 * Wraps a maintenance plan model in bindable properties. The model constructor copies the plan's
 * name, cycle, people, description, cost, working time and the seven weekday generation flags into
 * properties whose setters all go through SetProperty. The parameterless constructor gives a
 * placeholder whose plan name is "-". Both constructors create an empty checklist collection,
 * which callers fill afterwards.
 */
using mFAP.ViewModels.Wartungsplan;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace mFAP.ViewModels.Common
{
    public class MaintenanceplanViewModel : BaseViewModel
    {
        /// <summary>
        /// BackgroundColor is not set by either constructor and keeps its default value until a
        /// caller assigns it.
        /// </summary>
        Color backgroundColor;
        Guid guid;
        string maintenanceplan;
        string cycle;
        string registeredBy;
        string responsible;
        string description;
        string cost;
        string workingTime;
        /// <summary>
        /// One flag per weekday, each copied one to one from the model.
        /// </summary>
        bool generationMonday;
        bool generationTuesday;
        bool generationWednesday;
        bool generationThursday;
        bool generationFriday;
        bool generationSaturday;
        bool generationSunday;

        public MaintenanceplanViewModel()
        {
            // Placeholder name for an entry with no plan behind it; every other string stays null.
            Maintenanceplan = "-";
            ChecklistViewModels = new ObservableCollection<ChecklistViewModel>();
        }

        public MaintenanceplanViewModel(Models.Maintenanceplan wartung)
        {
            // With a null model every property keeps its default, so Guid is Guid.Empty and all
            // strings are null. Unlike the parameterless constructor, Maintenanceplan is not "-"
            // here.
            if (wartung != null)
            {
                Guid = wartung.Guid;
                Maintenanceplan = wartung.Name;
                Cycle = wartung.Cycle;
                RegisteredBy = wartung.RegisteredBy;
                Responsible = wartung.Responsible;
                Description = wartung.Description;
                Cost = wartung.Cost;
                WorkingTime = wartung.WorkingTime;
                GenerationMonday = wartung.GenerationMonday;
                GenerationTuesday = wartung.GenerationTuesday;
                GenerationWednesday = wartung.GenerationWednesday;
                GenerationThursday = wartung.GenerationThursday;
                GenerationFriday = wartung.GenerationFriday;
                GenerationSaturday = wartung.GenerationSaturday;
                GenerationSunday = wartung.GenerationSunday;
            }
            // Created outside the null check, so ChecklistViewModels is never null after either
            // constructor.
            ChecklistViewModels = new ObservableCollection<ChecklistViewModel>();
        }
        public Color BackgroundColor { get => backgroundColor; set => SetProperty(ref backgroundColor, value); }
        public Guid Guid { get => guid; set => SetProperty(ref guid, value); }
        public string Maintenanceplan { get => maintenanceplan; set => SetProperty(ref maintenanceplan, value); }
        public string Cycle { get => cycle; set => SetProperty(ref cycle, value); }
        public string RegisteredBy { get => registeredBy; set => SetProperty(ref registeredBy, value); }
        public string Responsible { get => responsible; set => SetProperty(ref responsible, value); }
        public string Description { get => description; set => SetProperty(ref description, value); }
        /// <summary>
        /// Cost and working time keep the model's strings as they are; nothing here parses or
        /// formats them.
        /// </summary>
        public string Cost { get => cost; set => SetProperty(ref cost, value); }
        public string WorkingTime { get => workingTime; set => SetProperty(ref workingTime, value); }
        public bool GenerationMonday { get => generationMonday; set => SetProperty(ref generationMonday, value); }
        public bool GenerationTuesday { get => generationTuesday; set => SetProperty(ref generationTuesday, value); }
        public bool GenerationWednesday { get => generationWednesday; set => SetProperty(ref generationWednesday, value); }
        public bool GenerationThursday { get => generationThursday; set => SetProperty(ref generationThursday, value); }
        public bool GenerationFriday { get => generationFriday; set => SetProperty(ref generationFriday, value); }
        public bool GenerationSaturday { get => generationSaturday; set => SetProperty(ref generationSaturday, value); }
        public bool GenerationSunday { get => generationSunday; set => SetProperty(ref generationSunday, value); }

        /// <summary>
        /// Plain auto-property that does not go through SetProperty. Adding or removing checklists
        /// is reported by the ObservableCollection itself, but assigning a whole new collection is
        /// not reported through SetProperty.
        /// </summary>
        public ObservableCollection<ChecklistViewModel> ChecklistViewModels { get; set; }
    }
}
