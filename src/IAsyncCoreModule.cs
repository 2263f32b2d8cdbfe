/*
 * Declares no members of its own beyond extending ICoreModule.
 */
namespace Valtanix {
    public interface IAsyncCoreModule : ICoreModule {
    }
}
