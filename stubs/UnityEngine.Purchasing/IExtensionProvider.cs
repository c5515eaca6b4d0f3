// Stand-in for Unity IAP (UnityEngine.Purchasing): only what CompleteProject.Purchaser calls.
// Нет расширений магазина; интерфейс нужен только для сигнатуры OnInitialized.
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
    }
}
