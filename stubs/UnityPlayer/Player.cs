// Stand-in for the Unity player's input and display (engine not available here): runs frames and turns typed
// commands (screen, click, type, paste, key, scroll, enter, add, wait) into what a player's mouse and keyboard would do.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Host;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityPlayer
{
    public sealed class Player
    {
        private static readonly HashSet<KeyCode> MovementKeys = new HashSet<KeyCode>
        {
            KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow
        };

        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private double _nextFrame;
        private GameObject _inside;
        private Collider _avatarCollider;
        private Collider _touched;

        // Resets the engine, installs the scene table and loads the first scene.
        public Player(string firstScene = "Login")
        {
            Engine.Reset();
            Scenes.Register();
            SceneManager.LoadScene(firstScene);
            Frame();
        }

        // One frame at about 60 frames a second; while the avatar stands in a trigger, OnTriggerStay follows.
        public void Frame()
        {
            double wait = _nextFrame - _clock.Elapsed.TotalSeconds;
            if (wait > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
            _nextFrame = Math.Max(_nextFrame, _clock.Elapsed.TotalSeconds) + 1.0 / 60.0;
            Engine.Tick();
            if (_inside && _avatarCollider && _inside.activeInHierarchy)
            {
                _inside.SendMessage("OnTriggerStay", _avatarCollider);
            }
        }

        public void Wait(float seconds)
        {
            RunUntil(() => false, seconds);
        }

        // Runs frames until the condition holds (true) or the time is up (false).
        public bool RunUntil(Func<bool> condition, float seconds)
        {
            double end = _clock.Elapsed.TotalSeconds + seconds;
            do
            {
                Frame();
                if (condition())
                {
                    return true;
                }
            }
            while (_clock.Elapsed.TotalSeconds < end && !Engine.QuitRequested);
            return false;
        }

        // Runs one command line and returns what it prints; a bad command or path throws with a short message.
        public string Run(string line)
        {
            string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts.Length > 0 ? parts[0].ToLowerInvariant() : "")
            {
                case "screen":
                    return Screen();
                case "click":
                    Click(arg);
                    return "";
                case "type":
                    string[] pathText = arg.Split(' ', 2);
                    Type(pathText[0], pathText.Length > 1 ? pathText[1] : "");
                    return "";
                case "key":
                    Key(arg);
                    return "";
                case "paste":
                    string[] pathPasted = arg.Split(' ', 2);
                    Paste(pathPasted[0], pathPasted.Length > 1 ? pathPasted[1] : "");
                    return "";
                case "enter":
                    Enter(arg);
                    return "";
                case "hold":
                    int at = arg.LastIndexOf(' ');
                    if (at < 0 || !float.TryParse(arg.Substring(at + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float held))
                    {
                        throw new ArgumentException("hold needs a path and seconds, e.g. hold SailingPlayer(Clone) 1.5");
                    }
                    Hold(arg.Substring(0, at), held);
                    return "";
                case "scroll":
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float delta))
                    {
                        throw new ArgumentException("scroll needs an amount, e.g. scroll -1 (toward you) or scroll 1");
                    }
                    Scroll(delta);
                    return "";
                case "add":
                    return "added " + Path(Add(arg)) + Environment.NewLine;
                case "wait":
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                    {
                        throw new ArgumentException("wait needs seconds, e.g. wait 1.5");
                    }
                    Wait(seconds);
                    return "";
                default:
                    throw new ArgumentException("unknown command: " + line.Trim() + " (screen, click, hold, type, paste, key, scroll, enter, add, wait, quit)");
            }
        }

        // ---- screen ----

        public string Screen()
        {
            var sb = new StringBuilder();
            var scenes = new List<Scene>();
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                scenes.Add(SceneManager.GetSceneAt(i));
            }
            Scene active = SceneManager.GetActiveScene();
            sb.Append("scenes: ").AppendLine(string.Join(", ", scenes.Select(s => s == active ? s.name + " (active)" : s.name)));
            scenes.Add(Engine.DontDestroyOnLoadScene);
            foreach (KeyValuePair<string, GameObject> entry in AllPaths(scenes))
            {
                if (entry.Value.activeInHierarchy)
                {
                    Describe(entry.Value, entry.Key, sb);
                }
            }
            return sb.ToString();
        }

        private static void Describe(GameObject go, string path, StringBuilder sb)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                bool on = !(c is Behaviour b) || b.enabled;
                string off = c is Selectable s && (!s.enabled || !s.IsInteractable()) ? "-disabled" : "";
                switch (c)
                {
                    case Button _:
                        sb.AppendLine($"[button{off}] {path} {Quote(Label(go))}");
                        break;
                    case Toggle t:
                        sb.AppendLine($"[toggle{off} {(t.isOn ? "on" : "off")}] {path} {Quote(Label(go))}");
                        break;
                    case InputField f:
                        sb.AppendLine($"[input{off}] {path} = {Quote(f.text)}");
                        break;
                    case TMP_InputField f:
                        sb.AppendLine($"[input{off}] {path} = {Quote(f.text)}");
                        break;
                    case Slider sl:
                        sb.AppendLine($"[slider{off}] {path} = {sl.value.ToString(CultureInfo.InvariantCulture)}");
                        break;
                    case Dropdown d:
                        sb.AppendLine($"[dropdown{off}] {path} = {d.value} {Quote(d.value >= 0 && d.value < d.options.Count ? d.options[d.value].text : "")}");
                        break;
                    case TMP_Dropdown d:
                        sb.AppendLine($"[dropdown{off}] {path} = {d.value} {Quote(d.value >= 0 && d.value < d.options.Count ? d.options[d.value].text : "")}");
                        break;
                    case Text t when on && !string.IsNullOrEmpty(t.text):
                        sb.AppendLine($"[text] {path} {Quote(t.text)}");
                        break;
                    case TMP_Text t when on && !string.IsNullOrEmpty(t.text):
                        sb.AppendLine($"[text] {path} {Quote(t.text)}");
                        break;
                }
            }
            if (go.GetComponents<MonoBehaviour>().Any(c => c.enabled && HasTrigger(c.GetType())) || Solid(go) != null)
            {
                sb.AppendLine($"[trigger] {path}");
            }
            // An avatar (a component with IsMine) where its body shows, with its position.
            if (go.GetComponents<MonoBehaviour>().Any(c => c.GetType().GetProperty("IsMine") != null) && go.GetComponentInChildren<Renderer>() != null)
            {
                Vector3 p = go.transform.position;
                sb.AppendLine(FormattableString.Invariant($"[avatar] {path} at ({p.x:0.00}, {p.y:0.00}, {p.z:0.00})"));
            }
        }

        // Objects the avatar can walk into (for enter): a component with OnTriggerEnter.
        private static bool HasTrigger(System.Type type)
        {
            for (System.Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                if (t.GetMethod("OnTriggerEnter", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
                {
                    return true;
                }
            }
            return false;
        }

        // A solid collider (not a trigger) of an object that stands still (no Rigidbody): the avatar bumps into it.
        private static Collider Solid(GameObject go)
        {
            Collider c = go.GetComponent<Collider>();
            return c != null && c.enabled && !c.isTrigger && go.GetComponent<Rigidbody>() == null ? c : null;
        }

        // A button's or toggle's label: the first text found below it.
        private static string Label(GameObject go)
        {
            foreach (Component c in go.GetComponentsInChildren<Component>())
            {
                if (c is Text t)
                {
                    return t.text;
                }
                if (c is TMP_Text tmp)
                {
                    return tmp.text;
                }
            }
            return "";
        }

        private static string Quote(string text) => "\"" + (text ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";

        // ---- paths ----

        // Every object of the loaded scenes and DontDestroyOnLoad by path: names from a scene root joined by '/',
        // a repeated sibling name numbered "name#1", "name#2", ... after the first.
        private static List<KeyValuePair<string, GameObject>> AllPaths(List<Scene> scenes)
        {
            var list = new List<KeyValuePair<string, GameObject>>();
            var roots = scenes.SelectMany(s => s.GetRootGameObjects()).ToList();
            AddAll(roots, "", list);
            return list;
        }

        private static void AddAll(List<GameObject> objects, string prefix, List<KeyValuePair<string, GameObject>> list)
        {
            var seen = new Dictionary<string, int>();
            foreach (GameObject go in objects)
            {
                seen.TryGetValue(go.name, out int n);
                seen[go.name] = n + 1;
                string path = prefix + go.name + (n > 0 ? "#" + n : "");
                list.Add(new KeyValuePair<string, GameObject>(path, go));
                var children = new List<GameObject>();
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    children.Add(go.transform.GetChild(i).gameObject);
                }
                AddAll(children, path + "/", list);
            }
        }

        private static List<Scene> LoadedScenes()
        {
            var scenes = new List<Scene>();
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                scenes.Add(SceneManager.GetSceneAt(i));
            }
            scenes.Add(Engine.DontDestroyOnLoadScene);
            return scenes;
        }

        public static string Path(GameObject go)
        {
            return AllPaths(LoadedScenes()).FirstOrDefault(e => e.Value == go).Key ?? go.name;
        }

        // Finds an object by its full path, or else by names that appear in order along one object's path and
        // end with its name ("Login/btnLogin" finds "Login/form/btnLogin") when that object is the only one (or
        // the only active one).
        public static GameObject Find(string path)
        {
            string[] want = path.Trim().Trim('/').Split('/');
            List<KeyValuePair<string, GameObject>> all = AllPaths(LoadedScenes());
            foreach (KeyValuePair<string, GameObject> e in all)
            {
                if (e.Key == string.Join("/", want))
                {
                    return e.Value;
                }
            }
            var matches = all.Where(e => Follows(e.Key.Split('/'), want)).ToList();
            if (matches.Count > 1 && matches.Any(e => e.Value.activeInHierarchy))
            {
                matches = matches.Where(e => e.Value.activeInHierarchy).ToList();
            }
            if (matches.Count == 1)
            {
                return matches[0].Value;
            }
            throw new ArgumentException(matches.Count == 0 ? "no object at " + path
                : "ambiguous path: " + path + " (" + string.Join(", ", matches.Take(3).Select(e => e.Key)) + (matches.Count > 3 ? ", ..." : "") + ")");
        }

        private static bool Follows(string[] have, string[] want)
        {
            if (have[have.Length - 1] != want[want.Length - 1])
            {
                return false;
            }
            int i = 0;
            foreach (string name in have)
            {
                if (i < want.Length && name == want[i])
                {
                    i++;
                }
            }
            return i == want.Length;
        }

        private static GameObject FindActive(string path)
        {
            GameObject go = Find(path);
            if (!go.activeInHierarchy)
            {
                throw new InvalidOperationException("not active: " + path);
            }
            return go;
        }

        // ---- input ----

        // Each action (click, type, key, enter, add) is followed by a frame, as a player acts at most once a frame.

        // As the EventSystem does: the nearest object (the target or a parent) that handles pointer events gets
        // OnPointerDown, OnPointerUp, then the click (Button.onClick, or Toggle flips).
        public void Click(string path)
        {
            Engine.RunStarts();
            GameObject target = FindActive(path);
            GameObject go = target;
            while (go != null && !go.GetComponents<Component>().Any(c => c is Button || c is Toggle || c is IPointerDownHandler || c is IPointerUpHandler))
            {
                go = go.transform.parent != null ? go.transform.parent.gameObject : null;
            }
            if (go == null)
            {
                Collider collider = target.GetComponentInParent<Collider>();
                if (collider == null)
                {
                    throw new InvalidOperationException("nothing to click at " + path);
                }
                ClickInWorld(collider, path);
                return;
            }
            Selectable selectable = go.GetComponent<Selectable>();
            if (selectable != null && (!selectable.enabled || !selectable.IsInteractable()))
            {
                throw new InvalidOperationException("not interactable: " + path);
            }
            var data = new PointerEventData(EventSystem.current) { position = new Vector2(0f, 0f) };
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is IPointerDownHandler down && Enabled(c))
                {
                    Catch(() => down.OnPointerDown(data));
                }
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is IPointerUpHandler up && Enabled(c))
                {
                    Catch(() => up.OnPointerUp(data));
                }
            }
            if (go.GetComponent<Button>() is Button button && button.enabled)
            {
                Catch(() => button.onClick.Invoke());
            }
            if (go.GetComponent<Toggle>() is Toggle toggle && toggle.enabled)
            {
                Catch(() => toggle.isOn = !toggle.isOn);
            }
            Frame();
        }

        // An object in the world (one with a collider) is clicked with the mouse: the pointer goes to its place on the
        // main camera's screen, over an event-system object (the camera's physics raycaster sees it), and button 0 is
        // held for one frame.
        private void ClickInWorld(Collider collider, string path)
        {
            PointAt(collider, path);
            EventSystem.PointerOverGameObject = true;
            Engine.PressKey(KeyCode.Mouse0);
            Frame();
            EventSystem.PointerOverGameObject = false;
            Frame();
        }

        private static void PointAt(Collider collider, string path)
        {
            Camera camera = Camera.main;
            Vector3 point = camera != null ? camera.WorldToScreenPoint(collider.transform.position) : Vector3.zero;
            if (point.z <= 0f)
            {
                throw new InvalidOperationException("not in view of the main camera: " + path);
            }
            Engine.MoveMouse(point);
        }

        // A long press on an object in the world (one with a collider): button 0 goes down with the pointer on it, stays
        // down for the seconds and is let go there.
        public void Hold(string path, float seconds)
        {
            Engine.RunStarts();
            GameObject target = FindActive(path);
            Collider collider = target.GetComponentInParent<Collider>();
            if (collider == null)
            {
                throw new InvalidOperationException("nothing to hold at " + path);
            }
            PointAt(collider, path);
            Engine.HoldKey(KeyCode.Mouse0, true);
            Wait(seconds);
            Engine.HoldKey(KeyCode.Mouse0, false);
            Frame();
            Frame();
        }

        private static bool Enabled(Component c) => !(c is Behaviour b) || b.isActiveAndEnabled;

        private static void Catch(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        // Types into an input field (text set, then end of editing and submit), or picks a dropdown option
        // by text or index, or sets a slider.
        public void Type(string path, string text)
        {
            Engine.RunStarts();
            GameObject go = FindActive(path);
            Selectable selectable = go.GetComponent<Selectable>();
            if (selectable == null)
            {
                throw new InvalidOperationException("not an input: " + path);
            }
            if (!selectable.enabled || !selectable.IsInteractable())
            {
                throw new InvalidOperationException("not interactable: " + path);
            }
            switch (selectable)
            {
                case InputField f:
                    Catch(() => f.text = text);
                    Catch(() => f.onEndEdit.Invoke(f.text));
                    Catch(() => f.onSubmit.Invoke(f.text));
                    break;
                case TMP_InputField f:
                    Catch(() => f.text = text);
                    Catch(() => f.onEndEdit.Invoke(f.text));
                    Catch(() => f.onSubmit.Invoke(f.text));
                    break;
                case Dropdown d:
                    int di = Option(d.options.Select(o => o.text).ToList(), text, path);
                    Catch(() => d.value = di);
                    break;
                case TMP_Dropdown d:
                    int ti = Option(d.options.Select(o => o.text).ToList(), text, path);
                    Catch(() => d.value = ti);
                    break;
                case Slider s:
                    if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float v))
                    {
                        throw new ArgumentException("a slider takes a number: " + text);
                    }
                    Catch(() => s.value = v);
                    break;
                default:
                    throw new InvalidOperationException("not an input: " + path);
            }
            Frame();
        }

        // Pastes text at the end of an input field as Ctrl+V does: Ctrl and V are held in the frame the text goes in.
        public void Paste(string path, string text)
        {
            GameObject go = FindActive(path);
            var tmp = go.GetComponent<TMP_InputField>();
            var field = go.GetComponent<InputField>();
            Selectable selectable = (Selectable)tmp ?? field;
            if (selectable == null)
            {
                throw new InvalidOperationException("not an input: " + path);
            }
            if (!selectable.enabled || !selectable.IsInteractable())
            {
                throw new InvalidOperationException("not interactable: " + path);
            }
            Engine.PressKey(KeyCode.LeftControl);
            Engine.PressKey(KeyCode.V);
            Frame();
            Catch(() =>
            {
                if (tmp != null)
                {
                    tmp.text += text;
                }
                else
                {
                    field.text += text;
                }
            });
            Frame();
        }

        private static int Option(List<string> options, string text, string path)
        {
            int i = options.FindIndex(o => o == text);
            if (i < 0)
            {
                i = options.FindIndex(o => string.Equals(o, text, StringComparison.OrdinalIgnoreCase));
            }
            if (i < 0 && int.TryParse(text, out int index) && index >= 0 && index < options.Count)
            {
                i = index;
            }
            if (i < 0)
            {
                throw new ArgumentException("no option " + text + " in " + path + " (" + string.Join(", ", options) + ")");
            }
            return i;
        }

        // Holds a key for one frame (KeyCode name, any case); a movement key first takes the avatar out of the
        // trigger it stands in.
        public void Key(string name)
        {
            if (!Enum.TryParse(name.Trim(), true, out KeyCode key) || key == KeyCode.None)
            {
                throw new ArgumentException("unknown key: " + name);
            }
            if (MovementKeys.Contains(key))
            {
                Leave();
            }
            Engine.PressKey(key);
            Frame();
            Frame();
        }

        // Turns the mouse wheel for one frame.
        public void Scroll(float delta)
        {
            Engine.Scroll(delta);
            Frame();
            Frame();
        }

        // The own avatar walks into the object's trigger: OnTriggerEnter(avatar collider) on its components,
        // after OnTriggerExit on the trigger it was in before. A solid object is bumped into instead: both the
        // avatar and the object get OnCollisionEnter with the other's collider.
        public void Enter(string path)
        {
            GameObject target = FindActive(path);
            Component avatar = FindAvatar();
            if (avatar == null)
            {
                throw new InvalidOperationException("no own avatar in the scene yet");
            }
            Collider collider = avatar.GetComponent<Collider>() ?? avatar.gameObject.AddComponent<BoxCollider>();
            if (_inside != target)
            {
                Leave();
            }
            _inside = target;
            _avatarCollider = collider;
            _touched = Solid(target);
            if (_touched != null)
            {
                avatar.gameObject.SendMessage("OnCollisionEnter", new Collision(_touched));
                target.SendMessage("OnCollisionEnter", new Collision(collider));
            }
            else
            {
                target.SendMessage("OnTriggerEnter", collider);
            }
            Frame();
        }

        private void Leave()
        {
            if (_inside && _avatarCollider && _touched != null)
            {
                _avatarCollider.SendMessage("OnCollisionExit", new Collision(_touched));
                _inside.SendMessage("OnCollisionExit", new Collision(_avatarCollider));
            }
            else if (_inside && _avatarCollider)
            {
                _inside.SendMessage("OnTriggerExit", _avatarCollider);
            }
            _inside = null;
            _touched = null;
        }

        // The avatar the game controls itself: a component whose IsMine (WorldPlayer) or IsSelfControl
        // (the third-person controller) is true, else an object tagged "Player".
        private static Component FindAvatar()
        {
            MonoBehaviour[] all = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>();
            foreach (string name in new[] { "IsMine", "IsSelfControl" })
            {
                foreach (MonoBehaviour c in all)
                {
                    try
                    {
                        if (c.GetType().GetProperty(name)?.GetValue(c) is bool mine && mine)
                        {
                            return c;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            GameObject tagged = GameObject.FindGameObjectsWithTag("Player").FirstOrDefault();
            return tagged != null ? tagged.transform : null;
        }

        // Puts a new root object with the named game (or package) component into the active scene, wired and given its
        // field values as a scene would be.
        public GameObject Add(string typeName)
        {
            System.Type type = Engine.FindGameType(typeName.Trim()) ?? System.Type.GetType(typeName.Trim() + ", Packages");
            if (type == null || !typeof(Component).IsAssignableFrom(type))
            {
                throw new ArgumentException("no game component named " + typeName);
            }
            var go = new GameObject(type.Name);
            go.SetActive(false);
            go.AddComponent(type);
            Engine.Wire(go);
            Scenes.FillAdded(type, Path(go));
            go.SetActive(true);
            Frame();
            return go;
        }
    }
}
