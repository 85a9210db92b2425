// Stand-in for namespaces the game imports but uses nothing from (EzySlice, DOTween, Post Processing, Unity Ads): a using of another assembly's namespace resolves only if a type lives there, so each holds an internal marker.
namespace EzySlice
{
    internal static class NamespaceMarker
    {
    }
}

namespace DG.Tweening
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Advertisements
{
    internal static class NamespaceMarker
    {
    }
}
