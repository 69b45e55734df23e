/*
 * Runs the Lua config functions. Invoke finds the template whose FuncName matches and compiles its
 * Content into a Script of its own. The compiled function is cached by name in msCompiled and
 * rebuilt only when the text changes. Invoke converts the arguments with ToLua, calls the function
 * and converts the result with FromLua. The static constructor forces the interpreter's own static
 * setup to run once while console output is silenced.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using MoonSharp.Interpreter;
using UnityEngine;

/// <summary>
/// Runs the config functions whose Lua source InvokeFunctionTemplate holds. A row's Content defines
/// a global function named after the row's FuncName, e.g.
/// "function VIPDailyRewards(level) return level * 10 end". Results come back as a boxed double
/// for a number, a string, a bool, an XTable for a table (keys as strings, integral numbers inside
/// as long, others as double), or null.
/// </summary>
public static class ClientConfigFunction
{
    /// <summary>
    /// Content keeps the text the script was built from, so GetCompiled can tell when the sheet has
    /// changed.
    /// </summary>
    private class Compiled
    {
        public string Content;

        public Script Script;

        public DynValue Function;
    }

    /// <summary>
    /// The cache is static and keyed by function name, and it is shared by every call.
    /// </summary>
    private static Dictionary<string, Compiled> msCompiled = new Dictionary<string, Compiled>();

    static ClientConfigFunction()
    {
        // Seeing UnityEngine types, the interpreter looks for the engine's script asset loader,
        // finds none and prints a complaint once; that line is kept off the game's output.
        TextWriter output = Console.Out;
        Console.SetOut(TextWriter.Null);
        try
        {
            // Running Script's type initializer here means its one-time output happens while
            // Console.Out is silenced, rather than at the first Invoke. The finally block restores
            // the writer even if the initializer throws.
            RuntimeHelpers.RunClassConstructor(typeof(Script).TypeHandle);
        }
        finally
        {
            Console.SetOut(output);
        }
    }

    public static object Invoke(string name, params object[] args)
    {
        // The scan is linear over every template, and the first one with a matching FuncName is
        // used.
        InvokeFunctionTemplate template = FindTemplate(name);
        if (template == null)
        {
            // A missing function returns null, the same value a Lua nil result gives.
            Debug.LogError("InvokeFunction: no config function " + name);
            return null;
        }

        // Errors in the Lua text, or raised during the call, surface as interpreter exceptions and
        // are not caught here.
        Compiled compiled = GetCompiled(name, template.Content);
        if (compiled.Function == null)
        {
            Debug.LogError("InvokeFunction: " + name + " is not defined by its config text");
            return null;
        }

        // A null args array gives a call with no arguments.
        DynValue[] luaArgs = new DynValue[args == null ? 0 : args.Length];
        for (int i = 0; i < luaArgs.Length; ++i)
        {
            luaArgs[i] = ToLua(compiled.Script, args[i]);
        }

        DynValue result = compiled.Script.Call(compiled.Function, luaArgs);
        return FromLua(result);
    }

    private static InvokeFunctionTemplate FindTemplate(string name)
    {
        foreach (InvokeFunctionTemplate template in InvokeFunctionTemplate.msTemplates.Values)
        {
            if (template.FuncName == name)
            {
                return template;
            }
        }
        return null;
    }

    /// <summary>
    /// Compiles a function once and again only when its sheet text changes.
    /// </summary>
    private static Compiled GetCompiled(string name, string content)
    {
        Compiled compiled;
        if (msCompiled.TryGetValue(name, out compiled) && compiled.Content == content)
        {
            return compiled;
        }

        compiled = new Compiled();
        compiled.Content = content;
        // Each function gets a fresh soft-sandboxed Script, so one function's globals never leak
        // into another's.
        compiled.Script = new Script(CoreModules.Preset_SoftSandbox);

        DynValue chunk = compiled.Script.LoadString(content, null, name);
        // Running the chunk executes its top-level code, which defines the global function read on
        // the next line.
        compiled.Script.Call(chunk);

        DynValue function = compiled.Script.Globals.Get(name);
        // A text that defines no function under this name caches a null Function, so Invoke logs
        // an error on every call until the text changes.
        compiled.Function = function.Type == DataType.Function ? function : null;

        msCompiled[name] = compiled;
        return compiled;
    }

    private static DynValue ToLua(Script script, object value)
    {
        if (value == null)
        {
            return DynValue.Nil;
        }
        // Strings and bools are checked before IConvertible, which both implement, so they don't
        // become numbers.
        if (value is string)
        {
            return DynValue.NewString((string)value);
        }
        if (value is bool)
        {
            return DynValue.NewBoolean((bool)value);
        }
        if (value is Enum || value is IConvertible)
        {
            return DynValue.NewNumber(XTable.ToDouble(value));
        }
        if (value is XTable)
        {
            XTable xtable = (XTable)value;
            Table table = new Table(script);
            // The XTable's keys are set as string keys, and its values are converted recursively.
            foreach (string key in xtable.Keys)
            {
                table.Set(key, ToLua(script, xtable[key]));
            }
            return DynValue.NewTable(table);
        }
        return DynValue.FromObject(script, value);
    }

    private static object FromLua(DynValue value)
    {
        switch (value.Type)
        {
            case DataType.Tuple:
                // Only the first of several return values is kept, and an empty tuple gives null.
                return value.Tuple.Length > 0 ? FromLua(value.Tuple[0]) : null;
            case DataType.Number:
                return value.Number;
            case DataType.String:
                return value.String;
            case DataType.Boolean:
                return value.Boolean;
            case DataType.Table:
                return ToXTable(value.Table);
            default:
                return null;
        }
    }

    private static XTable ToXTable(Table table)
    {
        XTable xtable = new XTable();
        foreach (TablePair pair in table.Pairs)
        {
            string key;
            if (pair.Key.Type == DataType.Number)
            {
                // Numeric keys are formatted round-trip with the invariant culture, so array index
                // 1 becomes "1" and 1.5 becomes "1.5".
                key = pair.Key.Number.ToString("R", CultureInfo.InvariantCulture);
            }
            else if (pair.Key.Type == DataType.String)
            {
                key = pair.Key.String;
            }
            else
            {
                // Keys that are neither numbers nor strings, such as booleans or tables, are
                // dropped.
                continue;
            }

            object value;
            if (pair.Value.Type == DataType.Number)
            {
                double number = pair.Value.Number;
                // Integral values below 9.2e18 in magnitude fit in a long, so the cast can't
                // overflow. For example, 3.0 becomes 3L while 2.5 stays a double.
                if (Math.Floor(number) == number && Math.Abs(number) < 9.2e18)
                {
                    value = (long)number;
                }
                else
                {
                    value = number;
                }
            }
            else
            {
                // Values that are not numbers go through FromLua, so nested tables become nested
                // XTables.
                value = FromLua(pair.Value);
            }
            xtable[key] = value;
        }
        return xtable;
    }
}
