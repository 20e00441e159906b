// Stand-in for the GameSparks SDK: its namespaces only, for unused usings; an empty namespace is not visible from another assembly, so each leaf namespace holds one internal placeholder.
namespace GameSparks.Core { internal static class Placeholder { } }
namespace GameSparks.Api.Requests { internal static class Placeholder { } }
namespace GameSparks.Api.Responses { internal static class Placeholder { } }
