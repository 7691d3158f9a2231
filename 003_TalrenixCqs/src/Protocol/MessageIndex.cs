namespace Talrenix.Cqs.Protocol
{
    public static class MessageIndex
    {
        public const char Device = '0';   // DEVICE Command
        public const char Settings = '1';   // SETTINGS Command
        public const char Outputs = '2';   // OUTPUTS Command
        public const char Inputs = '3';   // INPUTS Command
        public const char Capture = '4';   // CAPTURE Command
        public const char Reset = '5';   // RESET Command
        public const char HardwareStatus = '6';   // HARDWARE STATUS Command
        public const char DeleteFirmware = '7';   // DELETEFIRMWARE Command
        public const char RealtimeMode = '8';   // REALTIME Command
        public const char RealtimeData = '9';   //Realtime data
    }
}
