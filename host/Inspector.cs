/*
 * Turns typed words into values for components. FindType resolves a type name in the Game, Plugins
 * and engine assemblies, in that order. SetField picks a field (public or not) and falls back to a
 * public property. Parse(Type, string[]) builds an array or List element by element from the
 * words, or joins the words for a single value. Parse(Type, string) converts one word to a string,
 * enum, bool, number, colour, vector, placeholder texture or scene object. Host uses these for the
 * add, set and call commands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GameHost
{
    /// <summary>
    /// The Unity editor's inspector part: sets a component's fields from typed words (numbers, booleans,
    /// enum names, colours and vectors as "a,b,c[,d]", objects by name, blank placeholder textures by name).
    /// </summary>
    public static class Inspector
    {
        /// <summary>
        /// Numbers always use "." as the decimal point, whatever the machine's locale.
        /// </summary>
        private static readonly CultureInfo sCulture = CultureInfo.InvariantCulture;

        /// <summary>
        /// Loaded once when the class is first used; a failed load makes every later use of the
        /// class throw TypeInitializationException.
        /// </summary>
        private static readonly Assembly[] sAssemblies =
        {
            Assembly.Load("Game"), Assembly.Load("Plugins"), typeof(GameObject).Assembly
        };

        public static Type FindType(string pName)
        {
            foreach (Assembly tAssembly in sAssemblies)
            {
                // Short or full names both match; the first assembly with a match wins, so a Game
                // type hides an engine type of the same short name.
                Type tType = tAssembly.GetTypes().FirstOrDefault(t => t.Name == pName || t.FullName == pName);
                if (tType != null)
                {
                    return tType;
                }
            }
            throw new ArgumentException("no such type: " + pName);
        }

        public static void SetField(object pTarget, string pField, string[] pWords)
        {
            Type tType = pTarget.GetType();
            // Fields come first, including private ones, since components keep inspector values
            // there; only public instance properties are tried after that.
            FieldInfo tField = tType.GetField(pField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (tField != null)
            {
                tField.SetValue(pTarget, Parse(tField.FieldType, pWords));
                return;
            }
            PropertyInfo tProperty = tType.GetProperty(pField, BindingFlags.Instance | BindingFlags.Public);
            if (tProperty == null)
            {
                throw new ArgumentException(tType.Name + " has no field " + pField);
            }
            tProperty.SetValue(pTarget, Parse(tProperty.PropertyType, pWords), null);
        }

        public static object Parse(Type pType, string[] pWords)
        {
            if (pType.IsArray)
            {
                Type tElement = pType.GetElementType();
                // One element per word: "1 2 3" for an int[] gives {1, 2, 3}; no words give an
                // empty array.
                Array tArray = Array.CreateInstance(tElement, pWords.Length);
                for (int i = 0; i < pWords.Length; i++)
                {
                    tArray.SetValue(Parse(tElement, pWords[i]), i);
                }
                return tArray;
            }
            if (pType.IsGenericType && pType.GetGenericTypeDefinition() == typeof(List<>))
            {
                // Same as arrays: one list entry per word, each parsed as the list's element type.
                IList tList = (IList)Activator.CreateInstance(pType);
                foreach (string tWord in pWords)
                {
                    tList.Add(Parse(pType.GetGenericArguments()[0], tWord));
                }
                return tList;
            }
            // Other types take all the words rejoined with single spaces, so a string field set
            // from two words gets "Hello world".
            return Parse(pType, string.Join(" ", pWords));
        }

        public static object Parse(Type pType, string pWord)
        {
            if (pType == typeof(string))
            {
                return pWord;
            }
            if (pType.IsEnum)
            {
                // Case-insensitive; Enum.Parse also accepts a number or a comma-separated list of
                // flag names.
                return Enum.Parse(pType, pWord, true);
            }
            if (pType == typeof(bool))
            {
                return bool.Parse(pWord);
            }
            if (pType.IsPrimitive)
            {
                // Covers int, float, double, byte and the like through invariant-culture
                // conversion.
                return Convert.ChangeType(pWord, pType, sCulture);
            }
            // Only value types are split into comma-separated numbers. "1,0,0" gives an opaque red
            // Color (alpha defaults to 1), and "2,3" gives Vector3(2, 3, 0). Any other struct
            // reaches the final error.
            float[] tNumbers = pType.IsValueType ? pWord.Split(',').Select(w => float.Parse(w, sCulture)).ToArray() : null;
            if (pType == typeof(Color))
            {
                return new Color(tNumbers[0], tNumbers[1], tNumbers[2], tNumbers.Length > 3 ? tNumbers[3] : 1f);
            }
            if (pType == typeof(Vector2))
            {
                return new Vector2(tNumbers[0], tNumbers[1]);
            }
            if (pType == typeof(Vector3))
            {
                return new Vector3(tNumbers[0], tNumbers[1], tNumbers.Length > 2 ? tNumbers[2] : 0f);
            }
            if (pType == typeof(Texture2D) || pType == typeof(Texture))
            {
                // Textures are named placeholders, not found in the scene.
                return Placeholders.Texture(pWord);
            }
            if (typeof(Object).IsAssignableFrom(pType))
            {
                // The literal word null clears an object reference.
                if (pWord == "null")
                {
                    return null;
                }
                GameObject tObject = Host.FindObject(pWord);
                if (tObject == null)
                {
                    throw new ArgumentException("no object " + pWord);
                }
                // A GameObject is returned as found; any other Object type is read as that
                // component on the named object.
                return pType == typeof(GameObject) ? (object)tObject : tObject.GetComponent(pType);
            }
            throw new ArgumentException("cannot set a " + pType.Name + " from text");
        }
    }
}
