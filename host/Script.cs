// The player's input to the start, given on the command line after the frame count:
//   tap:Type.Method[=a,b]   a button tap: SendMessage to the newest active component of that class
//                           (Type#n: the n-th of them);
//                           with arguments, its method of that name and count is called with them
//   wait:N                  step N frames
//   until:Type              step frames until a component of that class is active (at most 20000)
//   play                    play the match out: Continue on each half-time card, until the end banner
//   key:Escape              the phone's back key (or any KeyCode) for one frame
//   touch:x,y  drag:x,y  up:x,y   the finger down, moving and lifted at a screen point
//   collide:Object,Other    the contact the engine reports: OnCollisionEnter on Object from Other
//   trigger:Object,Other    OnTriggerEnter on Object with Other's collider
//   press:Object            a finger pressed on an NGUI object and lifted (OnPress true, then false)
//   swipe:Object,dx,dy      a finger pressed on an NGUI object, dragged by dx,dy in 10 steps, lifted
//   show                    print the active menu, the open dialogs and their labels
using System;
using System.Linq;
using System.Reflection;
using _Scripts.UI._UIBase;
using UnityEngine;

namespace Host
{
    public static class Script
    {
        public static void Run(string step)
        {
            int colon = step.IndexOf(':');
            string verb = colon < 0 ? step : step.Substring(0, colon);
            string rest = colon < 0 ? "" : step.Substring(colon + 1);
            Console.WriteLine("> " + step);
            switch (verb)
            {
                case "tap": Tap(rest); Engine.Step(); break;
                case "wait": Engine.Step(int.Parse(rest)); break;
                case "until":
                    for (int i = 0; i < 20000 && Find(rest) == null && !Engine.quitRequested; i++) Engine.Step();
                    break;
                case "key": Input.TapKey((KeyCode)Enum.Parse(typeof(KeyCode), rest)); Engine.Step(); break;
                case "touch": Input.SetTouch(Point(rest), true); Engine.Step(); break;
                case "drag": Input.SetTouch(Point(rest), true); Engine.Step(); break;
                case "up": Input.SetTouch(Point(rest), false); Engine.Step(); break;
                case "collide": Contact(rest, "OnCollisionEnter"); Engine.Step(); break;
                case "trigger": Contact(rest, "OnTriggerEnter"); Engine.Step(); break;
                case "press": Press(rest, 0, 0); break;
                case "swipe": { string[] p = rest.Split(','); Press(p[0], float.Parse(p[1]), float.Parse(p[2])); } break;
                case "play": Play(); break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown step: " + step); break;
            }
        }

        static Vector3 Point(string xy)
        {
            string[] p = xy.Split(',');
            return new Vector3(float.Parse(p[0]), float.Parse(p[1]), 0);
        }

        // The newest active component of the class, or with "Type#n" the n-th (from 1) in creation order.
        public static MonoBehaviour Find(string type)
        {
            int hash = type.IndexOf('#');
            string name = hash < 0 ? type : type.Substring(0, hash);
            MonoBehaviour[] found = UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>()
                .Where(b => b.GetType().Name == name && b.gameObject.activeInHierarchy).ToArray();
            if (hash < 0) return found.LastOrDefault();
            int n = int.Parse(type.Substring(hash + 1));
            return n >= 1 && n <= found.Length ? found[n - 1] : null;
        }

        static void Tap(string call)
        {
            string arg = null;
            int eq = call.IndexOf('=');
            if (eq >= 0) { arg = call.Substring(eq + 1); call = call.Substring(0, eq); }
            int dot = call.LastIndexOf('.');
            MonoBehaviour target = Find(call.Substring(0, dot));
            if (target == null) { Console.WriteLine("no active " + call.Substring(0, dot)); return; }
            string method = call.Substring(dot + 1);
            if (arg == null) target.gameObject.SendMessage(method);
            else Call(target, method, arg.Split(','));
        }

        // A call with arguments, each converted to the parameter's type ("null" for none).
        static void Call(MonoBehaviour target, string name, string[] args)
        {
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length);
            ParameterInfo[] types = method.GetParameters();
            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
                values[i] = args[i] == "null" ? null : types[i].ParameterType.IsEnum
                    ? Enum.Parse(types[i].ParameterType, args[i]) : Convert.ChangeType(args[i], types[i].ParameterType);
            method.Invoke(target, values);
        }

        static void Contact(string names, string message)
        {
            string[] p = names.Split(',');
            GameObject self = GameObject.Find(p[0]), other = GameObject.Find(p[1]);
            if (self == null || other == null) { Console.WriteLine("not found: " + names); return; }
            if (message == "OnCollisionEnter") self.SendMessage(message, new Collision(other));
            else self.SendMessage(message, other.GetComponent<Collider>());
        }

        static void Play()
        {
            for (int i = 0; i < 100000 && Find("DialogScore1") == null && !Engine.quitRequested; i++)
            {
                MonoBehaviour halfTime = Find("DialogScoreInGame");
                if (halfTime != null)
                {
                    Engine.Step(30);
                    halfTime.gameObject.SendMessage("CloseAction");
                    while (halfTime != null && halfTime.gameObject.activeInHierarchy && !Engine.quitRequested) Engine.Step();
                }
                Engine.Step();
            }
        }

        // NGUI's press and drag events, with the event camera and position NGUI gives them.
        static void Press(string name, float dx, float dy)
        {
            GameObject target = GameObject.Find(name);
            if (target == null) { Console.WriteLine("not found: " + name); return; }
            UICamera.currentCamera = Camera.main;
            UICamera.lastEventPosition = new Vector2(360, 640);
            target.SendMessage("OnPress", true);
            Engine.Step();
            for (int i = 0; dx != 0 || dy != 0 ? i < 10 : false; i++)
            {
                UICamera.lastEventPosition += new Vector2(dx / 10, dy / 10);
                target.SendMessage("OnDrag", new Vector2(dx / 10, dy / 10));
                Engine.Step();
            }
            if (target.activeInHierarchy) target.SendMessage("OnPress", false);
            Engine.Step();
        }

        static void Show()
        {
            ShellManager shell = ShellManager.Instance;
            Console.WriteLine("menu: " + (shell.activeMenu == null ? "-" : shell.activeMenu.GetType().Name));
            if (shell.activeMenu != null) Labels(shell.activeMenu.transform);
            ShellMenu top = shell.menuMap[E_MenuType.TopMenu];
            if (top.Controller.gameObject.activeInHierarchy) { Console.WriteLine("top bar:"); Labels(top.transform); }
            if (shell.unlock.gameObject.activeInHierarchy) { Console.WriteLine("unlock:"); Labels(shell.unlock.transform); }
            foreach (UIDialog dialog in UnityEngine.Object.FindObjectsOfType(typeof(UIDialog)).Cast<UIDialog>())
            {
                if (!dialog.gameObject.activeInHierarchy) continue;
                Console.WriteLine("dialog: " + dialog.GetType().Name);
                Labels(dialog.transform);
            }
        }

        // The texts of the active labels below t (reading, not making, components).
        static void Labels(Transform t)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (!child.gameObject.activeSelf) continue;
                foreach (UILabel label in child.GetComponents<UILabel>())
                    if (label.text != "") Console.WriteLine("  " + child.name + " = " + label.text);
                Labels(child);
            }
        }
    }
}
