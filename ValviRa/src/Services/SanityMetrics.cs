/*
 * Request and response shapes for the server's sanity check. SanityMetrics carries local counts
 * and identifiers, and SanityResult receives the verdict and any mismatches.
 */
using System;
using ValviRa.Helpers;

namespace ValviRa.Services
{
    public class SanityMetrics
    {
        public int sanityCheckNumber { get; set; }
        public string description { get; set; }
        public int? appState { get; set; }
        public int numUncompletedTasks {get;set;}
        public int numCompletedTasks {get;set;}
        public int numNonStubVendors {get;set;}
        public int numStubVendors {get;set;}
        public int numNotes { get; set; }
        public int numUnpaidPayments {get;set;}
        public int numPaidPayments {get;set;}

        public string weddingId {get;set;}
        public DateTimeOffset? weddingDate { get; set; }
        public string deviceId {get;set;}
        public string checkType { get; set; }
        
        /// <summary>
        /// Json.NET calls these ShouldSerialize methods by naming convention, so both payment
        /// counts are left out of the JSON when payment access is off.
        /// </summary>
        public bool ShouldSerializenumUnpaidPayments()
        {
            return Settings.CanAccessPayments;
        }
        public bool ShouldSerializenumPaidPayments()
        {
            return Settings.CanAccessPayments;
        }
    }

    public class SanityResult
    {
        public string Status { get; set; }

        /// <summary>
        /// The caller treats 1 as passed; otherwise, a non-empty mismatches array marks a failure.
        /// </summary>
        public int sane { get; set; }
        public string[] mismatches { get; set; }
    }
}
