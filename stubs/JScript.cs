// Stand-in for Microsoft.JScript (the JScript .NET evaluator; Mono has none): only the members
// 002's scaling equations call. The evaluation is handed on to the Jint JavaScript interpreter.
namespace Microsoft.JScript.Vsa
{
    public class VsaEngine
    {
        internal readonly Jint.Engine Engine = new Jint.Engine();

        public static VsaEngine CreateEngine()
        {
            return new VsaEngine();
        }
    }
}

namespace Microsoft.JScript
{
    public class Eval
    {
        public static object JScriptEvaluate(string source, Vsa.VsaEngine engine)
        {
            return engine.Engine.Evaluate(source).ToObject();
        }
    }
}
