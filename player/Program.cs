// The start: does the engine host's part (loads the first scene, runs frames) and reads the player's
// commands (tap, swipe, key, wait, show, type) from standard input, one a line.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
    public const float FrameTime = 0.02f;

    // Frames keep pace with real time (the player); tests run them at once.
    public static bool Paced;

    static readonly Stopwatch sClock = Stopwatch.StartNew();
    static double sGameSeconds;

    public static int Main()
    {
        Paced = true;
        RegisterScenes();
        EngineHost.LoadScene("StartScene");
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();
        Step();
        while (!lines.IsCompleted && !EngineHost.QuitRequested)
        {
            if (lines.TryTake(out string line))
            {
                Execute(line, Console.Out);
            }
            Step();
        }
        return 0;
    }

    // The scene content the code requires: the root objects of each scene, and the fields whose objects the
    // scene makes in a certain way (hidden, placed under a panel, wired to a receiver); placeholders do the rest.
    public static void RegisterScenes()
    {
        EngineHost.RegisterScene("StartScene", () =>
        {
            new GameObject("StartController").AddComponent<StartController>();
            new GameObject("SinaSdk").AddComponent<SinaSdk>();
            new GameObject("ResourceManager").AddComponent<EllaVel.ResourceManager>();
        });
        EngineHost.RegisterScene("GameScene", () =>
        {
            new GameObject("GameController").AddComponent<GameController>();
            new GameObject("SinaSdk").AddComponent<SinaSdk>();
        });

        // Both scenes: the pop-ups stay hidden until the code shows them.
        Hidden("PopUI.PopParent", "PopGainUI.PopParent");
        // Their text, pictures and buttons sit under that parent, hidden with it; Y and Sure answer Yes (the sure
        // function is kept in yFun), N answers No.
        Under<PopUI>(c => c.PopParent, "UITitle", "UIContent", "UIInfo", "UIAnimation", "UIbuttonY.Yes", "UIbuttonN.No", "UIbuttonSure.Yes");
        Under<PopGainUI>(c => c.PopParent, "UITitle", "UIContent", "UIAnimation", "UIbuttonY.Yes", "UIbuttonN.No", "UIbuttonSure.Yes");
        // The gain pop's icons and texts, three of each (the dragon pop fills the first and hides the other two).
        EngineHost.SetFieldObject("PopGainUI", "UIGainIcon", c => Array.ConvertAll(new[] { 0, 1, 2 }, i => Carrying<UISprite>("UIGainIcon[" + i + "]", ((PopGainUI)c).PopParent.transform)));
        EngineHost.SetFieldObject("PopGainUI", "UIGainText", c => Array.ConvertAll(new[] { 0, 1, 2 }, i => Carrying<UILabel>("UIGainText[" + i + "]", ((PopGainUI)c).PopParent.transform)));

        // StartScene: pop-ups and panels hidden until the code shows them.
        Hidden("StartController.mSignIn", "StartController.sNotice", "StartController.LoadUI", "StartUI.iUISetting",
            "StartUI.iUIHelp", "StartUI.iUIAbout", "StartUI.iUILuckDraw", "StartUI.iFirstBuyShow", "UIStartRideNew.DragonUpdate",
            "UIStartRideNew.UIOperateByCash", "UIStartRideNewUpdate.UIOperateByCash", "UIStartLevel.mInfoPanel",
            "UIStartLevel.mPicPanel");
        // The ride screen's and its upgrade panel's confirm pop-up holds its text and buttons.
        Under<UIStartRideNew>(c => c.UIOperateByCash, "OperateByCashText", "BtnByCashOK", "BtnByCashCancel");
        Under<UIStartRideNewUpdate>(c => c.UIOperateByCash, "OperateByCashText", "BtnByCashOK", "BtnByCashCancel");
        // The older zoo panel and the level map carry their scripts (nothing asks for them before a tap does;
        // for the level map only SinaSdk, after a distance rank).
        EngineHost.SetFieldObject("StartUI", "iUIZooUI", c => Carrying<UIStartZoo>("iUIZooUI", c));
        EngineHost.SetFieldObject("StartUI", "iUILevel", c => Carrying<UIStartLevel>("iUILevel", c));
        // The older zoo's pick list starts with no dragon picked (its price starts at 0).
        EngineHost.SetFieldObject("ListItemZooDragonOperate", "Select", c =>
        {
            UICheckbox box = Carrying<UICheckbox>("Select", c);
            box.startsChecked = false;
            return box;
        });
        // Buttons send their message to the panel that holds them (the code names most messages at run time).
        Sender("UIStartZooNewDragonShow.BtnOperateLeft", null);
        Sender("UIStartZooNewDragonShow.BtnOperateRight", null);
        Sender("UIStartRideNewUpdate.BtnUpdate", null);
        Sender("UIStartSkill.BtnUpdate", "LvUpdate");
        // The settings' checkboxes and sliders report to the settings panel.
        foreach (string wiring in new[] { "iBackS.SetBackSound", "iEffectS.SetEffectSound", "iMessage.SetMessage", "iVoice.SetVoice" })
        {
            string[] names = wiring.Split('.');
            EngineHost.SetFieldObject("UIStartSetting", names[0], c =>
            {
                UICheckbox box = Carrying<UICheckbox>(names[0], c);
                box.eventReceiver = c.gameObject;
                box.functionName = names[1];
                return box;
            });
        }
        foreach (string wiring in new[] { "iBackSound.OnBackSliderChange", "iEffectSound.OnEffectSliderChange" })
        {
            string[] names = wiring.Split('.');
            EngineHost.SetFieldObject("UIStartSetting", names[0], c =>
            {
                UISlider slider = Carrying<UISlider>(names[0], c);
                slider.thumb = EngineHost.NewPlaceholder("thumb", slider).transform;
                slider.eventReceiver = c.gameObject;
                slider.functionName = names[1];
                return slider;
            });
        }

        // GameScene: pop-ups and panels hidden until the code shows them.
        Hidden("GameUI.iBuffChoices", "UIGameResult.iRelive", "UIGameResult.iOver", "UIGameResult.iFinishTip",
            "UIGameResult.iBtnPathNext", "UIGameResult.sinaShow", "UIGamePause.iPause", "UIGamePause.iPauseResume",
            "UIGameTeach.UIBG", "UIGameTeach.UIContent", "UIGameBCTeach.UIBG", "UIGameBCTeach.UIContent",
            "UIGameBCTeach.UIAnima", "UIGameBCTeach.UIAnimaB", "MessageUI.labels", "MessageSinaFriendUI.iPicText");
        // The relive, result and pause panels hold their own labels and buttons, hidden with the panel.
        Under<UIGameResult>(c => c.iRelive, "iReliveTitle", "iReliveDragIcon", "iReliveDragCount", "iReliveTime", "iReliveTip",
            "iReliveRun", "iReliveRunOffset", "iReliveMoney", "iReliveDragFragment", "iInfoTitle", "iBtnReliveOK",
            "iBtnReliveCancel", "iReliveYiLong");
        Under<UIGameResult>(c => c.iOver, "iTitle", "iOverRunTitle", "iOverRun", "iItemTitle", "iOverMoney", "iOverMoneyReward",
            "iOverDragFragment", "iOverDragonCount", "iOverSkillCount", "iMissionTitle", "iMission", "iScore", "iBtnReplay",
            "iBtnDoubleMoney", "iDoubleMoneyText", "iDoubleMoneyIcon", "iDoubleMoneyBg");
        Under<UIGamePause>(c => c.iPause, "iTips", "iTitle", "iBtnReplay", "iBtnHome", "iUIDragon");
        // The runner is made by GameController.SetPlayer, not placed in the scene.
        EngineHost.SetFieldObject("GameController", "iPlayer", c => null);
        // The speed label is the store of the shown speed (GameUI.SetSpeedValue parses it): the scene starts it at 0.
        EngineHost.SetFieldObject("GameUI", "iSpeedValue", c =>
        {
            UILabel label = Carrying<UILabel>("iSpeedValue", c);
            label.text = "0";
            return label;
        });
    }

    // Each "Class.field" starts inactive.
    static void Hidden(params string[] aFields)
    {
        foreach (string field in aFields)
        {
            string[] names = field.Split('.');
            EngineHost.SetFieldInactive(names[0], names[1]);
        }
    }

    // Each of aFields of T is a placeholder under the object aParent gives, hidden with it; "field.Message" is a
    // button that sends Message to T's object.
    static void Under<T>(Func<T, GameObject> aParent, params string[] aFields) where T : Component
    {
        foreach (string field in aFields)
        {
            string[] names = field.Split('.');
            EngineHost.SetFieldObject(typeof(T).Name, names[0], c =>
            {
                GameObject placed = EngineHost.NewPlaceholder(names[0], aParent((T)c).transform);
                if (names.Length > 1)
                {
                    UIButtonMessage message = placed.AddComponent<UIButtonMessage>();
                    message.target = c.gameObject;
                    message.functionName = names[1];
                }
                return placed;
            });
        }
    }

    // A placeholder named aName under aOwner's object, carrying a T.
    static T Carrying<T>(string aName, Component aOwner) where T : Component
    {
        return EngineHost.NewPlaceholder(aName, aOwner).AddComponent<T>();
    }

    // The button "Class.field" sends aMessage (null: the one the code sets) to the panel that holds it.
    static void Sender(string aField, string aMessage)
    {
        string[] names = aField.Split('.');
        EngineHost.SetFieldObject(names[0], names[1], c =>
        {
            UIButtonMessage message = Carrying<UIButtonMessage>(names[1], c);
            message.target = c.gameObject;
            message.functionName = aMessage;
            return message.gameObject;
        });
    }

    // Runs one frame; the player waits for real time to catch up.
    public static void Step()
    {
        EngineHost.Frame(FrameTime);
        sGameSeconds += FrameTime;
        if (Paced)
        {
            double ahead = sGameSeconds - sClock.Elapsed.TotalSeconds;
            if (ahead > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
        }
    }

    public static void Execute(string commandLine, TextWriter output)
    {
        string[] words = commandLine.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "tap":
                Tap(words, output);
                break;
            case "swipe":
                Swipe(words[1]);
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                Step();
                break;
            case "wait":
                float seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
                for (float t = 0; t < seconds; t += FrameTime)
                {
                    Step();
                }
                break;
            case "show":
                Show(output);
                break;
            case "type":
                TypeText(words, output);
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    static void Tap(string[] words, TextWriter output)
    {
        GameObject target = words.Length > 1 ? Find(words[1]) : null;
        string method = words.Length > 2 ? words[2] : "OnClick";
        // A scene button sends neither what only billing or the Android side sends (SinaSdk's answers, the paid
        // callbacks) nor the game's debug handlers.
        if (method.Contains("Sucess") || method.Contains("Success") || method.EndsWith("Test") || (target != null && target.GetComponents<SinaSdk>().Length > 0))
        {
            output.WriteLine("refused: " + method + " on " + words[1]);
            return;
        }
        if (target == null)
        {
            output.WriteLine("no object: " + (words.Length > 1 ? words[1] : string.Empty));
            return;
        }
        if (words.Length == 2)
        {
            // NGUI sends no click to a disabled button or through a switched-off collider.
            foreach (Component c in target.GetComponents<Component>())
            {
                if ((c is UIButton && !((UIButton)c).isEnabled) || (c is UIImageButton && !((UIImageButton)c).isEnabled) || (c is Collider && !((Collider)c).enabled))
                {
                    output.WriteLine("disabled: " + words[1]);
                    return;
                }
            }
            target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            return;
        }
        ParameterInfo[] parameters = FindParameters(target, method);
        if (parameters == null)
        {
            output.WriteLine("no method " + method + " on " + words[1]);
            return;
        }
        if (parameters.Length == 0)
        {
            target.SendMessage(method);
            return;
        }
        object argument = words.Length > 3 ? Convert(words[3], parameters[0].ParameterType) : target;
        target.SendMessage(method, argument);
    }

    static ParameterInfo[] FindParameters(GameObject aTarget, string aMethod)
    {
        foreach (Component c in aTarget.GetComponents<Component>())
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == aMethod && m.GetParameters().Length <= 1)
                    {
                        return m.GetParameters();
                    }
                }
            }
        }
        return null;
    }

    static object Convert(string aValue, Type aType)
    {
        if (aType == typeof(GameObject))
        {
            return Find(aValue);
        }
        if (aType.IsEnum)
        {
            return Enum.Parse(aType, aValue, true);
        }
        if (aType == typeof(object))
        {
            return aValue;
        }
        return System.Convert.ChangeType(aValue, aType, CultureInfo.InvariantCulture);
    }

    // A finger moves across the middle of the screen over a few frames.
    static void Swipe(string aDirection)
    {
        Vector3 from = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Vector3 way = Vector3.zero;
        switch (aDirection)
        {
            case "left": way = new Vector3(-Screen.width / 3f, 0, 0); break;
            case "right": way = new Vector3(Screen.width / 3f, 0, 0); break;
            case "up": way = new Vector3(0, Screen.height / 3f, 0); break;
            case "down": way = new Vector3(0, -Screen.height / 3f, 0); break;
        }
        const int steps = 5;
        for (int i = 0; i <= steps; i++)
        {
            Input.SetMouse(from + way * ((float)i / steps), true);
            Step();
        }
        Input.SetMouse(from + way, false);
        Step();
    }

    // The screen: every active label's path and text (a blank label shows nothing).
    static void Show(TextWriter output)
    {
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
        {
            if (!label.enabled || !label.gameObject.activeInHierarchy || string.IsNullOrEmpty(label.text))
            {
                continue;
            }
            output.WriteLine(PathOf(label.transform) + ": " + label.text);
        }
    }

    // An object's path as show prints it: the second and later of same-named siblings are NAME#2, NAME#3, ...
    static string PathOf(Transform aObject)
    {
        int place = 1;
        foreach (Transform sibling in aObject.parent != null ? (IEnumerable)aObject.parent : Array.FindAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.parent == null))
        {
            if (sibling == aObject)
            {
                break;
            }
            if (sibling != null && sibling.name == aObject.name)
            {
                place++;
            }
        }
        return (aObject.parent != null ? PathOf(aObject.parent) + "/" : string.Empty) + aObject.name + (place > 1 ? "#" + place : string.Empty);
    }

    // The active object at a path as show prints it, or at a scene path or unique name (GameObject.Find).
    static GameObject Find(string aPath)
    {
        if (aPath.Contains("#"))
        {
            Transform found = Array.Find(UnityEngine.Object.FindObjectsOfType<Transform>(), t => aPath.Contains(t.name) && PathOf(t) == aPath);
            return found != null ? found.gameObject : null;
        }
        return GameObject.Find(aPath);
    }

    // The keyboard fills the label at PATH with the rest of the line.
    static void TypeText(string[] words, TextWriter output)
    {
        GameObject target = words.Length > 2 ? Find(words[1]) : null;
        UILabel[] labels = target != null ? target.GetComponents<UILabel>() : new UILabel[0];
        if (labels.Length == 0)
        {
            output.WriteLine("no label: " + (words.Length > 1 ? words[1] : string.Empty));
            return;
        }
        labels[0].text = string.Join(" ", words, 2, words.Length - 2);
    }
}
