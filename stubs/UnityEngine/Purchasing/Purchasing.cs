// Stand-in for the engine's in-app purchasing plug-in (billing).
namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
}
