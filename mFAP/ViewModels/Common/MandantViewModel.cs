/*
 * Holds a Mandant's Guid and Name as two properties set through SetProperty; the empty constructor
 * leaves both at their defaults.
 */
using System;

namespace mFAP.ViewModels.Common
{
    public class MandantViewModel : BaseViewModel
    {
        Guid guid;
        string name;
        public Guid Guid { get => guid; set => SetProperty(ref guid, value); }
        public string Name { get => name; set => SetProperty(ref name, value); }
        public MandantViewModel()
        {
        }
    }
}
