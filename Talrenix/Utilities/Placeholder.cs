namespace Talrenix.Utilities { }
