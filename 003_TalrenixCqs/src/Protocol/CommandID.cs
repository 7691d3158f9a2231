namespace Talrenix.Cqs.Protocol
{
    public static class CommandID
    {
        public const string PF = "PF"; // PERFORM FUNCTION
        public const string CF = "CF"; // CONFIG FUNCTION
        public const string RF = "RF"; // READ FUNCTION
    }
}
