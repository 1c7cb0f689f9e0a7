/*
 * Presents one material record for display and selection. The model constructor copies the
 * record's fields into bindable properties and resolves the icon with GetImageSource from the
 * caller's image list. It also takes the person and Mandant keys from the linked person when one
 * is present. Quantity and revenue are also offered as display strings, and the quantity format
 * depends on whether the item is consumable. The parameterless constructor only sets "-"
 * placeholders for Name and Detail, and PersonViewModel derives from this class to reuse its
 * properties.
 */
using mFAP.Classes;
using mFAP.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace mFAP.ViewModels.Common
{
    public class MaterialViewModel : BaseViewModel
    {
        string imageSource;
        Color backgroundColor;
        Color foregroundColor;
        bool isSelected;
        string detail;
        SearchForType searchForType;
        Guid guid;
        string number;
        string name;
        Guid personGuid;
        Guid mandantGuid;
        string mandantName;
        bool countable;
        bool consumable;
        bool foreign;
        string remark;
        string specification;
        string oldSpecification;
        double quantity;
        DateTime dateOfIssue;
        DateTime dateOfReturn;
        double toPerson;
        double revenue;
        string revenueString;

        public MaterialViewModel()
        {
            Name = "-";
            Detail = "-";
        }
        /// <summary>
        /// images is the caller's icon list for the current theme; it is used only to resolve
        /// ImageSource together with the material's icon index.
        /// </summary>
        public MaterialViewModel(Models.Material material, List<string> images)
        {
            if (material != null)
            {
                ImageSource = GetImageSource(material.IconIndex, images);
                ForegroundColor = material.ForegroundColor;
                SearchForType = material.SearchForType;
                Guid = material.Guid;
                Name = material.Name;
                Detail = material.Detail;
                Countable = material.Countable;
                Consumable = material.Consumable;
                Specification = material.Specification;
                // Both start from the same model value, so the loaded specification is kept beside
                // the editable one.
                OldSpecification = material.Specification;
                Remark = material.Remark;
                Quantity = material.Quantity;
                DateOfIssue = material.DateOfIssue;
                DateOfReturn = material.DateOfReturn;
                Revenue = material.Revenue;
                // RevenueString is a snapshot taken once, with two decimals: 12.5 gives "12.50",
                // using the current culture's separator. Later changes to Revenue do not update
                // it.
                RevenueString = material.Revenue.ToString("F2");
                ToPerson = material.ToPerson;
                Foreign = material.Foreign;
                // The person may be missing; PersonGuid then stays Guid.Empty.
                if (material.Person != null)
                {
                    PersonGuid = material.Person.Guid;
                }
                // The Mandant needs both a person and that person's Mandant. A person without a
                // Mandant leaves MandantGuid empty and MandantName null.
                if (material.Person != null && material.Person.Mandant != null)
                {
                    MandantGuid = material.Person.Mandant.Guid;
                    MandantName = material.Person.Mandant.Name;
                }
            }
        }
        public string ImageSource { get => imageSource; set => SetProperty(ref imageSource, value); }
        public Color BackgroundColor { get => backgroundColor; set => SetProperty(ref backgroundColor, value); }
        public Color ForegroundColor { get => foregroundColor; set => SetProperty(ref foregroundColor, value); }
        public bool IsSelected { get => isSelected; set => SetProperty(ref isSelected, value); }
        public string Detail { get => detail; set => SetProperty(ref detail, value); }
        public SearchForType SearchForType { get => searchForType; set => SetProperty(ref searchForType, value); }
        public Guid Guid { get => guid; set => SetProperty(ref guid, value); }
        /// <summary>
        /// The material constructor does not fill Number; in the shown code only PersonViewModel
        /// assigns it.
        /// </summary>
        public string Number { get => number; set => SetProperty(ref number, value); }
        public string Name { get => name; set => SetProperty(ref name, value); }
        public Guid PersonGuid { get => personGuid; set => SetProperty(ref personGuid, value); }
        public Guid MandantGuid { get => mandantGuid; set => SetProperty(ref mandantGuid, value); }
        public string MandantName { get => mandantName; set => SetProperty(ref mandantName, value); }
        public bool Countable { get => countable; set => SetProperty(ref countable, value); }
        public bool Consumable { get => consumable; set => SetProperty(ref consumable, value); }
        public bool Foreign { get => foreign; set => SetProperty(ref foreign, value); }
        public string Remark { get => remark; set => SetProperty(ref remark, value); }
        public string Specification { get => specification; set => SetProperty(ref specification, value); }
        public string OldSpecification { get => oldSpecification; set => SetProperty(ref oldSpecification, value); }
        public double Quantity { get => quantity; set => SetProperty(ref quantity, value); }
        public DateTime DateOfIssue { get => dateOfIssue; set => SetProperty(ref dateOfIssue, value); }
        public DateTime DateOfReturn { get => dateOfReturn; set => SetProperty(ref dateOfReturn, value); }
        /// <summary>
        /// Computed on each read, with no backing field and no SetProperty call. Consumables show
        /// two decimals and other items none, so a quantity of 4 reads "4.00" or "4".
        /// </summary>
        public string QuantityString { get => Consumable ? Quantity.ToString("F2") : Quantity.ToString("F0"); }
        public double ToPerson { get => toPerson; set => SetProperty(ref toPerson, value); }
        public double Revenue { get => revenue; set => SetProperty(ref revenue, value); }
        public string RevenueString { get => revenueString; set => SetProperty(ref revenueString, value); }
    }
}
