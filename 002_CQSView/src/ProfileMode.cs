/*
 * Defines four profile modes, implicitly numbered 0 (Advanced) through 3 (Save).
 */
namespace CQSView {
    public enum ProfileMode {
        Advanced,
        Modify,
        Load,
        Save,
    }
}
