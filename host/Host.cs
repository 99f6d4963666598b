/*
 * Runs a game session driven by typed lines. The constructor maps each command word to an action.
 * Start resets the shared loop, placeholder and preference state, registers every level and loads
 * the first one. Execute splits a line into words, dispatches it and prints any error instead of
 * throwing, so a script keeps running. Frames and Wait step the player loop in fixed 1/30 s steps.
 * The editor commands find objects by name with FindObject, accept only objects built with "new"
 * or their descendants (HandMade), and hand typed values to Inspector for parsing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// Plays Unity's part: runs the player loop frame by frame, builds what the editor would (objects,
    /// renderers, animations, components and their inspector fields) and reads typed commands.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Fixed step for every frame; Wait turns seconds into a count of these, so 1 s is 30
        /// frames.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        private readonly TextWriter mOut;
        private readonly Dictionary<string, Action<string[]>> mCommands;
        /// <summary>
        /// Objects created by the "new" command. HandMade accepts these and anything below them, so
        /// children built under a hand-made parent are editable too.
        /// </summary>
        private readonly HashSet<GameObject> mHandMade = new HashSet<GameObject>();

        public Host(TextWriter pOut)
        {
            mOut = pOut;
            // Each action receives the whole word array with the command at index 0, so arguments
            // start at w[1]. A missing argument throws IndexOutOfRangeException, which Execute
            // catches and prints. For "new", the parent is checked with HandMade, so new objects
            // can only go under hand-made ones.
            mCommands = new Dictionary<string, Action<string[]>>
            {
                { "wait", w => Wait(float.Parse(w[1], CultureInfo.InvariantCulture)) },
                { "frame", w => Frames(w.Length > 1 ? int.Parse(w[1]) : 1) },
                { "key", w => Input.SetKey(ParseKey(w[1]), true) },
                { "keyup", w => Input.SetKey(ParseKey(w[1]), false) },
                { "timescale", w => Time.timeScale = float.Parse(w[1], CultureInfo.InvariantCulture) },
                { "look", w => mOut.Write(w.Length > 1 ? Look.Object(Need(w[1])) : Look.Screen()) },
                { "new", w => mHandMade.Add(NewObject(w[1], w.Length > 2 ? HandMade(w[2]).name : null)) },
                { "material", w => AddMaterial(HandMade(w[1]), w[2], w.Skip(3).ToArray()) },
                { "clips", w => AddClips(HandMade(w[1]), w.Skip(2).ToArray()) },
                { "particles", w => AddParticles(HandMade(w[1]), w.Length > 2 ? float.Parse(w[2], CultureInfo.InvariantCulture) : 1f) },
                { "add", w => HandMade(w[1]).AddComponent(Inspector.FindType(w[2])) },
                { "set", w => Inspector.SetField(HandMade(w[1]).GetComponent(Inspector.FindType(w[2])), w[3], w.Skip(4).ToArray()) },
                { "active", w => HandMade(w[1]).SetActive(bool.Parse(w[2])) },
                { "call", w => Call(HandMade(w[1]), w[2], w.Length > 3 ? w[3] : null) },
                { "tap", w => Touches.Tap(this, w[1]) },
                { "press", w => Touches.Press(this, w[1]) },
                { "release", w => Touches.Release(this) },
                { "move", w => Touches.Move(this, float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)) },
                { "drag", w => Touches.Drag(this, w[1], float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture)) },
                { "pinch", w => Touches.Pinch(this, float.Parse(w[1], CultureInfo.InvariantCulture)) },
                { "back", w => Touches.Back(this) },
                { "gate", w => { ParentalGateStandIn.Answer(w[1]); Frames(1); } },
            };
        }

        /// <summary>
        /// Starts like the Unity player: loads the start level and runs its first frame. With no level the
        /// scene stays empty, for building objects by hand (the editor's part).
        /// </summary>
        public void Start(string pLevel = Levels.StartLevel)
        {
            PlayerLoop.Reset();
            Placeholders.Reset();
            PlayerPrefs.Reload();
            Levels.RegisterAll();
            // With a null level nothing is loaded and no frame runs; time advances only through
            // later frame or wait commands.
            if (pLevel != null)
            {
                Application.LoadLevel(pLevel);
                // One frame is stepped so the loaded level has run once before the first typed
                // command.
                Frames(1);
            }
        }

        /// <summary>Runs one typed command; false for quit.</summary>
        public bool Execute(string pLine)
        {
            // Words are split at spaces; a name with spaces is written in double quotes.
            string[] tWords = Regex.Matches(pLine, "\"([^\"]*)\"|\\S+").Cast<Match>()
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
            // Blank lines and lines whose first word starts with "#" are comments and do nothing.
            // Example split: set "My Box" Light intensity 2 gives the words set, My Box, Light,
            // intensity, 2. A quoted "" becomes an empty word.
            if (tWords.Length == 0 || tWords[0].StartsWith("#"))
            {
                return true;
            }
            if (tWords[0] == "quit")
            {
                return false;
            }
            Action<string[]> tCommand;
            if (!mCommands.TryGetValue(tWords[0], out tCommand))
            {
                // An unknown word lists every known command in sorted order, plus quit, which is
                // handled above and is not in the table.
                mOut.WriteLine("unknown command: " + tWords[0] + " (" + string.Join(", ", mCommands.Keys.OrderBy(k => k)) + ", quit)");
                return true;
            }
            try
            {
                tCommand(tWords);
            }
            catch (Exception tException)
            {
                // Reflection calls (field setting, Invoke) wrap the real exception in a
                // TargetInvocationException, so one level of InnerException is unwrapped to show
                // the useful message.
                mOut.WriteLine("error: " + (tException.InnerException ?? tException).Message);
            }
            return true;
        }

        /// <summary>The player quits: the preferences are saved, as Unity does.</summary>
        public void Quit()
        {
            PlayerPrefs.Save();
        }

        #region Time
        /// <summary>
        /// A count of zero or less runs no frames.
        /// </summary>
        public void Frames(int pCount)
        {
            for (int i = 0; i < pCount; i++)
            {
                PlayerLoop.Step(FrameTime);
            }
        }

        public void Wait(float pSeconds)
        {
            // Rounds to the nearest whole frame and never fewer than one: 0.1 s gives 3 frames; 0
            // s or a negative time gives 1.
            Frames(Mathf.Max(1, Mathf.RoundToInt(pSeconds / FrameTime)));
        }
        #endregion

        #region Editor
        public static GameObject FindObject(string pName)
        {
            // A plain name or full path is tried first. Otherwise every scene object is searched
            // by its last path segment, and a path argument must also be the end of the object's
            // path. For example, "Panel/Button" matches an object named Button whose PathOf ends
            // with "Panel/Button".
            GameObject tFound = GameObject.Find(pName);
            if (tFound != null)
            {
                return tFound;
            }
            string tLeaf = pName.Substring(pName.LastIndexOf('/') + 1);
            return PlayerLoop.SceneObjects().FirstOrDefault(o => o.name == tLeaf && (tLeaf == pName || PathOf(o).EndsWith(pName)));
        }

        public static string PathOf(GameObject pObject)
        {
            Transform tParent = pObject.transform.parent;
            // Builds the path root first, joined with "/", e.g. Root/Panel/Button.
            return tParent == null ? pObject.name : PathOf(tParent.gameObject) + "/" + pObject.name;
        }

        // The editor's commands change only the objects built by hand (new): the game's own objects, and so
        // its purchase locks, are the game's to change.
        private GameObject HandMade(string pName)
        {
            GameObject tObject = Need(pName);
            // Walks from the object up through its parents; it is accepted if it or any ancestor
            // is in mHandMade.
            for (Transform tTrans = tObject.transform; tTrans != null; tTrans = tTrans.parent)
            {
                if (mHandMade.Contains(tTrans.gameObject))
                {
                    return tObject;
                }
            }
            throw new ArgumentException(pName + " is the game's, not built by hand");
        }

        private static GameObject Need(string pName)
        {
            GameObject tObject = FindObject(pName);
            if (tObject == null)
            {
                throw new ArgumentException("no object " + pName);
            }
            return tObject;
        }

        private static KeyCode ParseKey(string pName)
        {
            // Case-insensitive, so "space" and "Space" both give KeyCode.Space.
            return (KeyCode)Enum.Parse(typeof(KeyCode), pName, true);
        }

        /// <summary>SendMessage, with the typed argument read as the type the receiving method takes.</summary>
        private static void Call(GameObject pObject, string pMethod, string pArgument)
        {
            // The argument stays a string unless a behaviour has a one-parameter method of that
            // name. In that case it is parsed to that parameter's type, and when several
            // behaviours match, the last one's type wins. With no argument, null is sent.
            object tValue = pArgument;
            foreach (MonoBehaviour tBehaviour in pObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo tMethod = tBehaviour.GetType().GetMethod(pMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (pArgument != null && tMethod != null && tMethod.GetParameters().Length == 1)
                {
                    tValue = Inspector.Parse(tMethod.GetParameters()[0].ParameterType, pArgument);
                }
            }
            pObject.SendMessage(pMethod, tValue, SendMessageOptions.RequireReceiver);
        }

        public static GameObject NewObject(string pName, string pParent)
        {
            GameObject tObject = new GameObject(pName);
            if (pParent != null)
            {
                // The parent is looked up again by name here; the "new" command has already
                // checked it with HandMade.
                tObject.transform.parent = Need(pParent).transform;
            }
            return tObject;
        }

        /// <summary>A renderer whose material's shader declares the given properties.</summary>
        public static Material AddMaterial(GameObject pObject, string pShader, string[] pProperties)
        {
            // An existing renderer is reused, but each call gives it a new material whose shader
            // declares exactly the listed property names.
            MeshRenderer tRenderer = pObject.GetComponent<MeshRenderer>() ?? pObject.AddComponent<MeshRenderer>();
            Material tMaterial = new Material(new Shader(pShader, pProperties));
            tRenderer.sharedMaterial = tMaterial;
            return tMaterial;
        }

        /// <summary>An animation with named clips ("name:length"); the first is the default clip.</summary>
        public static Animation AddClips(GameObject pObject, string[] pClips)
        {
            Animation tAnimation = pObject.GetComponent<Animation>() ?? pObject.AddComponent<Animation>();
            // Turned off so no clip starts by itself; clips play only when scripts ask for them.
            tAnimation.playAutomatically = false;
            foreach (string tClip in pClips)
            {
                string[] tParts = tClip.Split(':');
                // "idle:2.5" makes clip idle, 2.5 s long; "idle" alone gets 1 s. Parts after a
                // second colon are ignored.
                float tLength = tParts.Length > 1 ? float.Parse(tParts[1], CultureInfo.InvariantCulture) : 1f;
                tAnimation.AddClip(new AnimationClip(tParts[0], tLength), tParts[0]);
            }
            return tAnimation;
        }

        public static ParticleSystem AddParticles(GameObject pObject, float pDuration)
        {
            // Unlike the material and clip helpers, this always adds a new system instead of
            // reusing one.
            ParticleSystem tSystem = pObject.AddComponent<ParticleSystem>();
            tSystem.duration = pDuration;
            return tSystem;
        }
        #endregion
    }
}
