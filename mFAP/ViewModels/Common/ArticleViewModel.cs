/*
 * Copies an Article model into a bindable MaterialViewModel subclass, so views can bind to
 * identity, client (Mandant) data, flags and every descriptive field without holding the model.
 * The parameterless constructor yields a placeholder showing "-" as name and detail. The Article
 * constructor fills everything from the article and marks the search type as Artikel. All
 * properties declared here store through SetProperty.
 */
using System;
using mFAP.Models;

namespace mFAP.ViewModels.Common
{
    public class ArticleViewModel : MaterialViewModel
    {
        /// <summary>
        /// MaintenancePageViewModel starts with this placeholder until LoadHeader replaces it with
        /// a loaded article.
        /// </summary>
        public ArticleViewModel()
        {
            Detail = "-";
            Name = "-";
        }

        /// <summary>
        /// This constructor does not chain to the parameterless one, so for a null article nothing
        /// is assigned. Name and Detail then keep the base defaults instead of "-".
        /// </summary>
        public ArticleViewModel(Article article)
            : base()
        {
            if (article != null)
            {
                // Guid, Name, Detail, SearchForType, the Mandant values, Countable, Foreign,
                // Specification, Remark, Quantity and Number are not declared in this class; they
                // come from MaterialViewModel.
                Guid = article.Guid;
                Name = article.Name;
                Detail = article.Detail;
                SearchForType = Classes.SearchForType.Artikel;

                // The Mandant is optional. Without one, MandantGuid and MandantName keep whatever
                // the base class holds.
                if (article.Mandant != null)
                {
                    MandantGuid = article.Mandant.Guid;
                    MandantName = article.Mandant.Name;
                }
                Countable = article.Countable;
                Foreign = article.Foreign;
                Specification = article.Specification;
                Remark = article.Remark;
                Quantity = article.Quantity;
                PersMaterial = article.PersMaterial;

                // Values stay typed here: dates as DateTime, Weight and Lifespan as double, Status
                // as the enum. No formatting or label lookup happens in this class.
                ArticleType = article.ArticleType;
                Countable = article.Countable;
                Type = article.Type;
                ShortDescription = article.ShortDescription;
                Description = article.Description;
                PositionInObjectList = article.PositionInObjectList;
                Location = article.Location;
                Specification = article.Specification;
                Weight = article.Weight;
                Dimension = article.Dimension;
                RegisteredBy = article.RegisteredBy;
                Responsible = article.Responsible;
                Remark = article.Remark;
                Number = article.Number;
                SerialNumber = article.SerialNumber;
                Identification = article.Identification;
                Status = article.Status;
                Acquisition = article.Acquisition;
                Retirement = article.Retirement;
                Lifespan = article.Lifespan;
                EndOfLife = article.EndOfLife;
                Quantity = article.Quantity;
                IssuedTo = article.IssuedTo;
                IssuedAndAvailable = article.IssuedAndAvailable;
            }
        }

        /// <summary>
        /// These fields back the article-specific properties below. Each one is written only
        /// through its property's SetProperty call.
        /// </summary>
        bool persMaterial;
        ArticleType articleType;
        string type;
        string shortDescription;
        string description;
        string positionInObjectList;
        string location;
        double weight;
        string dimension;
        string registeredBy;
        string responsible;
        string serialNumber;
        string identification;
        ArticleStatus status;
        DateTime acquisition;
        DateTime retirement;
        double lifespan;

        DateTime endOfLife;
        string issuedTo;
        string issuedAndAvailable;

        public bool PersMaterial {
            get => persMaterial;
            set => SetProperty(ref persMaterial, value);
        }

        public ArticleType ArticleType
        {
            get => articleType;
            set => SetProperty(ref articleType, value);
        }
        public string Type
        {
            get => type;
            set => SetProperty(ref type, value);
        }
        public string ShortDescription
        {
            get => shortDescription;
            set => SetProperty(ref shortDescription, value);
        }
        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }
        public string PositionInObjectList
        {
            get => positionInObjectList;
            set => SetProperty(ref positionInObjectList, value);
        }
        public string Location
        {
            get => location;
            set => SetProperty(ref location, value);
        }
        public double Weight
        {
            get => weight;
            set => SetProperty(ref weight, value);
        }
        public string Dimension
        {
            get => dimension;
            set => SetProperty(ref dimension, value);
        }
        public string RegisteredBy
        {
            get => registeredBy;
            set => SetProperty(ref registeredBy, value);
        }
        public string Responsible
        {
            get => responsible;
            set => SetProperty(ref responsible, value);
        }
        public string SerialNumber
        {
            get => serialNumber;
            set => SetProperty(ref serialNumber, value);
        }
        public string Identification
        {
            get => identification;
            set => SetProperty(ref identification, value);
        }
        /// <summary>
        /// Holds the raw ArticleStatus. Unlike ArticlePropertyViewModel.GetStatus, no display name
        /// is looked up.
        /// </summary>
        public ArticleStatus Status
        {
            get => status;
            set => SetProperty(ref status, value);
        }
        public DateTime Acquisition
        {
            get => acquisition;
            set => SetProperty(ref acquisition, value);
        }
        public DateTime Retirement
        {
            get => retirement;
            set => SetProperty(ref retirement, value);
        }
        public double Lifespan
        {
            get => lifespan;
            set => SetProperty(ref lifespan, value);
        }
        public DateTime EndOfLife
        {
            get => endOfLife;
            set => SetProperty(ref endOfLife, value);
        }
        public string IssuedTo
        {
            get => issuedTo;
            set => SetProperty(ref issuedTo, value);
        }
        public string IssuedAndAvailable
        {
            get => issuedAndAvailable;
            set => SetProperty(ref issuedAndAvailable, value);
        }
    }
}
