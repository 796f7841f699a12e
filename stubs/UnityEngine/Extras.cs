// Stand-ins for what Unity compiled beside the scripts: UnityScript's Array, the Boo.Lang namespace
// that Recorder and Replay import, and MotionBlur, the image effect looked up on "Main Camera"
// (nothing is rendered, so it only holds its enabled flag).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityScript.Lang
{
    /// <summary>A list of objects that grows when written past its end.</summary>
    public class Array
    {
        readonly List<object> itens = new List<object>();

        public object this[int index]
        {
            get => itens[index];
            set
            {
                while (itens.Count <= index)
                    itens.Add(null);
                itens[index] = value;
            }
        }

        public int length => itens.Count;
        public void Add(object value) => itens.Add(value);
        public void Clear() => itens.Clear();

        public System.Array ToBuiltin(Type type)
        {
            System.Array a = System.Array.CreateInstance(type, itens.Count);
            for (int i = 0; i < itens.Count; i++)
                a.SetValue(itens[i], i);
            return a;
        }

        public static implicit operator Array(string[] values)
        {
            Array a = new Array();
            a.itens.AddRange(values);
            return a;
        }
    }
}

namespace Boo.Lang
{
    /// <summary>Nothing of Boo's runtime is called; the namespace is only imported.</summary>
    public static class Builtins
    {
    }
}

public class MotionBlur : MonoBehaviour
{
}
