// Stand-in for Unity's UnityScript compiler and evaluator, which no registry serves. The
// compiler is not rebuilt: Evaluator.Eval evaluates an expression with DataTable.Compute.
using System.Data;

namespace UnityScript
{
    public class UnityScriptCompiler
    {
    }
}

namespace UnityScript.Scripting
{
    public interface IEvaluationDomainProvider
    {
        EvaluationDomain GetEvaluationDomain();
        string[] GetImports();
        System.Reflection.Assembly[] GetAssemblyReferences();
    }

    public class EvaluationDomain
    {
    }

    public class EvaluationContext
    {
        public readonly IEvaluationDomainProvider DomainProvider;

        public EvaluationContext(IEvaluationDomainProvider domainProvider)
        {
            DomainProvider = domainProvider;
        }

        public EvaluationContext()
        {
        }
    }

    public class Evaluator
    {
        public static object Eval(EvaluationContext context, string code)
        {
            return new DataTable().Compute(code, null);
        }
    }
}
