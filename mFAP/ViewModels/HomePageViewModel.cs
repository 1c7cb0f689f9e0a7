/*
 * Holds the home page's version text and one visibility flag for each of its frames, for data
 * binding. Every setter goes through SetProperty, so bound views are notified only when a value
 * actually changes, and the property name comes from CallerMemberName. The Boolean fields default
 * to false, so every frame starts hidden until its flag is set.
 */
using mFAP.Models;
using System;

namespace mFAP.ViewModels
{
    public class HomePageViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts as null until a value is assigned.
        /// </summary>
        private string version;
        public string Version
        {
            get { return version; }
            // CallerMemberName passes "Version" here, so no property name is written out. The same
            // holds for each setter below.
            set { SetProperty(ref version, value); }
        }

        /// <summary>
        /// Each frame flag below follows this pattern. Setting it to the value it already holds
        /// raises no notification, so repeated assignments do not cause the view to redraw.
        /// </summary>
        private Boolean loginFrameIsVisible;
        public Boolean LoginFrameIsVisible
        {
            get { return loginFrameIsVisible; }
            set { SetProperty(ref loginFrameIsVisible, value); }
        }

        private Boolean logoutFrameIsVisible;
        public Boolean LogoutFrameIsVisible
        {
            get { return logoutFrameIsVisible; }
            set { SetProperty(ref logoutFrameIsVisible, value); }
        }

        private Boolean personFrameIsVisible;
        public Boolean PersonFrameIsVisible
        {
            get { return personFrameIsVisible; }
            set { SetProperty(ref personFrameIsVisible, value); }
        }

        private Boolean loadDemoModeDataFrameIsVisible;
        public Boolean LoadDemoModeDataFrameIsVisible
        {
            get { return loadDemoModeDataFrameIsVisible; }
            set { SetProperty(ref loadDemoModeDataFrameIsVisible, value); }
        }

        private Boolean authenticatorFrameIsVisible;
        public Boolean AuthenticatorFrameIsVisible
        {
            get { return authenticatorFrameIsVisible; }
            set { SetProperty(ref authenticatorFrameIsVisible, value); }
        }

        private Boolean dBMaintenanceFrameIsVisible;
        public Boolean DBMaintenanceFrameIsVisible
        {
            get { return dBMaintenanceFrameIsVisible; }
            set { SetProperty(ref dBMaintenanceFrameIsVisible, value); }
        }

        private Boolean materialFrameIsVisible;
        public Boolean MaterialFrameIsVisible
        {
            get { return materialFrameIsVisible; }
            set { SetProperty(ref materialFrameIsVisible, value); }
        }

        private Boolean maintenancePlanFrameIsVisible;
        public Boolean MaintenancePlanFrameIsVisible
        {
            get { return maintenancePlanFrameIsVisible; }
            set { SetProperty(ref maintenancePlanFrameIsVisible, value); }
        }
    }
}
