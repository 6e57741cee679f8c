namespace SolsaNex.App.Services.Main
{
    /// <summary>
    /// The senders offered by the new mailing's view: Any is its AnyOriginator, List its Originators.
    /// </summary>
    internal class OriginatorSource : IOriginatorsSource
    {
        public OriginatorSource(CreateProjectService service)
        {
            Service = service;
        }

        private CreateProjectService Service { get; set; }

        public bool Any
        {
            get { return Service.AnyOriginator; }
            set { Service.AnyOriginator = value; }
        }

        public string[] List
        {
            get { return Service.Originators; }
            set { Service.Originators = value; }
        }
    }
}
