// Stand-in for NGUI's EventDelegate, written for this project: not NGUI's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// A method named on a target behaviour, with stored arguments, run by reflection. Kept in plain
/// public fields so that Instantiate copies it along with the component holding it.
/// </summary>
[Serializable]
public class EventDelegate
{
    /// <summary>One argument: an object reference, or any value (set through value).</summary>
    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        object mValue;

        public object value
        {
            get { return mValue != null ? mValue : obj; }
            set { mValue = value; }
        }
    }

    public MonoBehaviour target;
    public string methodName;
    public Parameter[] parameters;

    public EventDelegate()
    {
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        Set(target, methodName);
    }

    /// <summary>Names the method; parameters gets one empty entry per argument it takes.</summary>
    public void Set(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
        MethodInfo method = target != null ? Find(target.GetType(), methodName, -1) : null;
        int count = method != null ? method.GetParameters().Length : 0;
        parameters = new Parameter[count];
        for (int i = 0; i < count; i++)
        {
            parameters[i] = new Parameter();
        }
    }

    /// <summary>Calls the method with the parameters' values (an unset optional argument takes its
    /// default). False when the target is gone or has no such method.</summary>
    public bool Execute()
    {
        if (target == null || string.IsNullOrEmpty(methodName))
        {
            return false;
        }
        MethodInfo method = Find(target.GetType(), methodName, parameters != null ? parameters.Length : 0);
        if (method == null)
        {
            return false;
        }
        ParameterInfo[] info = method.GetParameters();
        object[] args = new object[info.Length];
        for (int i = 0; i < info.Length; i++)
        {
            object arg = parameters != null && i < parameters.Length && parameters[i] != null ? parameters[i].value : null;
            if (arg is UnityEngine.Object o && o == null)
            {
                arg = null;
            }
            if (arg != null)
            {
                args[i] = arg;
            }
            else if (info[i].HasDefaultValue)
            {
                args[i] = info[i].DefaultValue;
            }
        }
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        return true;
    }

    /// <summary>Runs each delegate of the list, as the list stood when called.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    /// <summary>The instance method of that name, public or not, declared on the type or a base;
    /// one taking argCount arguments is preferred.</summary>
    static MethodInfo Find(Type type, string name, int argCount)
    {
        MethodInfo first = null;
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != name)
                {
                    continue;
                }
                if (argCount < 0 || m.GetParameters().Length == argCount)
                {
                    return m;
                }
                if (first == null)
                {
                    first = m;
                }
            }
        }
        return first;
    }
}
