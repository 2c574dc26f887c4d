// Stands in for the NCMB SDK (NIFTY Cloud mobile backend): its exception, geo point, settings component and callback delegates.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NCMB
{
    public delegate void NCMBCallback(NCMBException error);
    public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error) where T : NCMBObject;
    public delegate void NCMBCountCallback(int count, NCMBException error);

    public class NCMBException : Exception
    {
        public NCMBException(string message) : base(message) { }
        public NCMBException(Exception error) : base(error.Message, error) { }
    }

    public struct NCMBGeoPoint
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    /// <summary>The SDK's settings component (keys and endpoint in the real one): here it only holds its enabled state.</summary>
    public class NCMBSettings : MonoBehaviour
    {
    }
}
