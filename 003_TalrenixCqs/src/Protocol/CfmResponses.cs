using System;

namespace Talrenix.Cqs.Protocol
{
    public static class CfmResponses
    {
        public const string EC = "EC";  // Error Code
        public const string SH = "SH";  // Start of Header
        public const string SC = "SC";  // Start of Command
        public const string SD = "SD";  // Start of Data
        public const string ID = "ID";  // Index of Data
        public const string SM = "SM";  // Start of Message
        public const string PN = "PN";  // Port Number
        public const string SI = "SI";  // Suite Id
        public const string RD = "RD";  // Reserved for Device
        public const string RP = "RP";  // Reserved for Port
        public const string RS = "RS";  // Reserved for Suite
        public const string RA = "RA";  // Reserved for All
        public const string PI = "PI";  // Payload Id
        public const string PC = "PC";  // Payload Control
        public const string PR = "PR";  // Payload Report
        public const string PD = "PD";  // Payload Data
        public const string ST = "ST";  // Start of Task

        /// <summary>Version Mismatch. Tried to configure with a version of cfmCfg not matching app version.</summary>
        public const string VM = "VM";
        public const string VW = "VW";
        public const string CR = "CR";  // Control response
        public const string VR = "VR";  // Value response
        public const string CL = "CL";  // Control result
        public const string VL = "VL";  // Value result
        public const string SN = "SN";  // Signature settings
        public const string WS = "WS"; // signature wizard settings
    };
};
