/*
 * Deserializes incident XML stored in Resources into the Incident model. Load returns the type's
 * default, which is null for Incident, when the text asset is missing, and it builds a new
 * XmlSerializer on each call.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using NetReplay.XmlClasses.Incidents;

namespace NetReplay
{
    public static class XmlWorks
    {
        private static T Load<T>(string xmlFile)
        {
            var xml = ResourceWorks.LoadXml(xmlFile);
            if (xml == null) return default(T);
            using (StringReader reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        public static Incident LoadIncident(string incidentId)
        {
            return Load<Incident>(incidentId);
        }
    }
}
