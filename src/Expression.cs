/*
 * Evaluates UnityScript source strings at runtime: this MonoBehaviour acts as the evaluation
 * domain provider, and each call builds a fresh context that draws on one lazily created domain, a
 * fixed import list and a shared assembly list. Start stores the component in a static field, so
 * code reaching it through that field must run after Start.
 */
using System;
using System.Reflection;
using Boo.Lang;
using UnityScript;
using UnityScript.Scripting;
using UnityEngine;
[System.Serializable]
public class EvalComponent : UnityEngine.MonoBehaviour, UnityScript.Scripting.IEvaluationDomainProvider
{
    [System.NonSerialized]
    public static System.Object _instance;
    [System.Serializable]
        public class EvalContext : UnityScript.Scripting.EvaluationContext
        {
            public System.Object str;
            public EvalContext(UnityScript.Scripting.IEvaluationDomainProvider container) : base(container)
            {
            }
            
            public EvalContext() 
            {
            }
            
        }
    
    private UnityScript.Scripting.EvaluationDomain _evaluationDomain;
    public virtual void Start()
    {
        _instance = this;
    }

    // Update is called once per frame
    public virtual void Update()
    {
    }

    public virtual System.Object eval_express(System.Object str)
    {
        var evalContext = new EvalContext(this);
        evalContext.str = str;
        
        // The argument is coerced to a string through the Boo runtime before evaluation, and
        // whatever the evaluated code yields is returned.
        return UnityScript.Scripting.Evaluator.Eval(evalContext, (Boo.Lang.Runtime.RuntimeServices.Coerce(evalContext.str, typeof(string)) as string));
    }

    public virtual void Main()
    {
    }
    
    public virtual UnityScript.Scripting.EvaluationDomain GetEvaluationDomain()
    {
        // The domain is created on first request and then reused, so every context made by this
        // component shares it.
        return (_evaluationDomain ?? (_evaluationDomain = new UnityScript.Scripting.EvaluationDomain()));
    }
    
    public virtual System.String[] GetImports()
    {
        return new System.String[] {
            "UnityEngine",
            "System.Collections"
        };
    }
    
    public virtual System.Reflection.Assembly[] GetAssemblyReferences()
    {
        return EvalAssemblyReferences.Value;
    }
    
}

[System.Serializable]
internal class EvalAssemblyReferences
{
    [System.NonSerialized]
    public static readonly System.Reflection.Assembly[] Value = new System.Reflection.Assembly[] { System.Reflection.Assembly.GetExecutingAssembly(), typeof(object).Assembly, typeof(UnityScript.UnityScriptCompiler).Assembly, typeof(UnityEngine.AndroidJavaObject).Assembly };
}
