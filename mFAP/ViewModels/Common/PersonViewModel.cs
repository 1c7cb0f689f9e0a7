/*
 * Adapts a person model to the material view model, filling the inherited name, number, detail
 * (taken from the address), icon and Mandant fields and marking the entry as a person.
 */
using mFAP.Classes;
using mFAP.Models;

namespace mFAP.ViewModels.Common
{
    public class PersonViewModel : MaterialViewModel
    {
        public PersonViewModel()
        {
            Detail = "-";
            Name = "-";
            SearchForType = SearchForType.Person;
        }

        public PersonViewModel(Models.Person person)
        {
            // A null person leaves every field at its default, including SearchForType, whereas
            // the parameterless constructor sets Person and "-" placeholders.
            if (person != null)
            {
                ForegroundColor = person.ForegroundColor;
                ImageSource = App.IsDarkTheme ? "personicon_white" : "personicon";
                SearchForType = SearchForType.Person;
                Detail = person.Address;
                Guid = person.Guid;
                Number = person.Number;
                Name = person.Name;
                if (person.Mandant != null)
                {
                    MandantGuid = person.Mandant.Guid;
                    MandantName = person.Mandant.Name;
                }
            }
        }
    }
}
