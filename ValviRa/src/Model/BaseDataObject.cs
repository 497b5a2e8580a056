/*
 * Base for the model records: each new instance gets an uppercase GUID string as Id, JSON maps Id
 * and DeletedAt, and ObservableObject supplies change notification.
 */
using System;
using MvvmHelpers;
using Newtonsoft.Json;
using ValviRa;

using Xamarin.Essentials;
using ValviRa.ViewModel;
using Microsoft.WindowsAzure.MobileServices;

namespace ValviRa.Model
{
    public class BaseDataObject : ObservableObject, IBaseDataObject
    {
        public BaseDataObject()
        {
            Id = Guid.NewGuid().ToString().ToUpper();
        }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "deletedAt")]
        public DateTimeOffset? DeletedAt { get; set; }

        /// <summary>
        /// Two objects are equal only when their runtime types match and their Ids are equal, so a
        /// Category and a ChatItem sharing an Id still differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            var g = obj as BaseDataObject;

            return Id.Equals(g?.Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
