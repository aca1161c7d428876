// SKELETON (to be replaced): Apex Utility AI type names only.


namespace Apex.Serialization { public class ApexSerializationAttribute : System.Attribute { public object defaultValue; } }
namespace Apex.AI
{
    public interface IAIContext { }
    public interface IContextProvider { }
    public abstract class ActionBase { public abstract void Execute(IAIContext context); }
    public abstract class ActionWithOptions<T> : ActionBase { }
    public abstract class ContextualScorerBase { public float score; public abstract float Score(IAIContext context); }
    public abstract class OptionScorerBase<T> { public abstract float Score(IAIContext context, T option); }
    public class FriendlyNameAttribute : System.Attribute { public FriendlyNameAttribute(string n) { } public FriendlyNameAttribute(string n, string d) { } }
}
namespace Apex.AI.Components { public class UtilityAIComponent : UnityEngine.MonoBehaviour { } }
