/*
 * Enumerates load operation messages; DO_PRELOAD_STATE is the only member.
 */
namespace RenvaTra.Applications
{
    public enum LoadOperationMessage {
		DO_PRELOAD_STATE
    }
}
