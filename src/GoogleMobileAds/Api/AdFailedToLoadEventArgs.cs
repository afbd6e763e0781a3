namespace GoogleMobileAds.Api
{
    using System;
    // Defines a class containing information if an Ad failed to load.
    public class AdFailedToLoadEventArgs : EventArgs
    {
        // Sets and Gets the load failure message.
        public string Message
        {
            // Null until whoever raises the event assigns it.
            get;
            set;
        }
    }
}
