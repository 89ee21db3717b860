/*
 * Extends the shared event with a Status value, taken from the first detail whose type is exactly
 * "Status", and leaves it out of JSON output.
 */
using System;
using System.Linq;
using Ancestry.PersonModel;
using FTM.Data;
using Newtonsoft.Json;
using PersonModel = Ancestry.PersonModel;

namespace FTM.UI.Models
{
    public class Event : PersonModel.Event
    {
        [JsonIgnore]
        public string Status
        {
            get
            {
                // Null means there is no details list. An empty string means details exist but
                // none of them is a status.
                if (Details != null)
                {
                    var status = Details.FirstOrDefault(d => d.Type == "Status");
                    if (status == null)
                    {
                        return string.Empty;
                    }

                    return status.Value;
                }

                return null;
            }
        }
    }
}
