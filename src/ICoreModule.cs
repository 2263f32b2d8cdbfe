/*
 * Declares no members; IAsyncCoreModule extends it.
 */
namespace Valtanix {
    public interface ICoreModule {
    }
}
