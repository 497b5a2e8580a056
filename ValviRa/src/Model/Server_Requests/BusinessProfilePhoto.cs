namespace ValviRa.Model.Server_Requests
{
    /// <summary>
    /// One picture of a business profile, shown in the detail page's carousel.
    /// </summary>
    public class BusinessProfilePhoto
    {
        public string Url { get; set; }
    }
}
