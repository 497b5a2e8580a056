namespace ValviRa.Model.Server_Requests
{
    /// <summary>
    /// Common reply of the custom APIs. Success tells whether the call did its work; status is the
    /// server's word for the outcome, such as "Updated" from the data-version check.
    /// </summary>
    public class BaseServerResult
    {
        public bool Success { get; set; }
        public string status { get; set; }
    }
}
