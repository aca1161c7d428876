// Stand-in for namespaces that the scripts only import (Unity's UI, Events and AI modules,
// Standard Assets' image effects, Apex and two unused libraries). An empty namespace exists only
// in the compilation that declares it, so Game.csproj compiles this file and Stubs.csproj does not.
namespace UnityEngine.UI { }
namespace UnityEngine.Events { }
namespace UnityEngine.AI { }
namespace UnityStandardAssets.ImageEffects { }
namespace Cs2mod { }
namespace ApexGame { }
namespace ApexGame.Buildings { }
namespace Apex { }
namespace ApexSerialization { }
