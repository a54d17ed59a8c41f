namespace fenvilin.Ingenico
{
    /// <summary>
    /// The licence server's answer.
    /// </summary>
    public class JobModel
    {
        public string Job { get; set; }

        public bool IsActive { get; set; }
    }
}
