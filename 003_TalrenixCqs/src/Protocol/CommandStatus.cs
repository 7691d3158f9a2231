/*
 * CommandStatus holds status codes carried as single digit characters, from '0' for reads to '3'
 * for write errors.
 */
namespace Talrenix.Cqs.Protocol
{
    public static class CommandStatus
    {
        public const char ReadData = '0';
        public const char WriteData = '1';
        public const char WriteSucc = '2';
        public const char WriteError = '3';
    }
}
