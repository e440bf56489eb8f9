// The start: does the engine host's part (loads the first scene, runs frames) and reads the player's
// commands (tap, swipe, key, wait, show) from standard input, one a line.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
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

    // The scene content the code requires: the root objects of each scene, and the few placeholder
    // fields whose exact length the code needs; placeholders do the rest.
    public static void RegisterScenes()
    {
        // Pop-ups and panels the scenes keep hidden until the code shows them.
        foreach (string field in new[] { "PopUI.PopParent", "PopGainUI.PopParent", "StartController.mSignIn",
            "StartController.sNotice", "StartController.LoadUI", "StartUI.iUISetting", "StartUI.iUIHelp",
            "StartUI.iUIAbout", "StartUI.iUILuckDraw",
            "GameUI.iBuffChoices", "UIGameResult.iRelive", "UIGameResult.iOver", "UIGameResult.iFinishTip",
            "UIGameResult.iBtnPathNext", "UIGameResult.sinaShow", "UIGamePause.iPause", "UIGamePause.iPauseResume",
            "UIGameTeach.UIBG", "UIGameTeach.UIContent", "UIGameBCTeach.UIBG", "UIGameBCTeach.UIContent",
            "UIGameBCTeach.UIAnima", "UIGameBCTeach.UIAnimaB", "MessageUI.labels", "MessageSinaFriendUI.iPicText",
            "StartUI.iFirstBuyShow", "UIStartRideNew.DragonUpdate", "UIStartRideNew.UIOperateByCash",
            "UIStartRideNewUpdate.UIOperateByCash", "UIStartLevel.mInfoPanel", "UIStartLevel.mPicPanel" })
        {
            string[] names = field.Split('.');
            EngineHost.SetFieldInactive(names[0], names[1]);
        }
        // GameScene: the runner is made by GameController.SetPlayer, not placed in the scene.
        EngineHost.SetFieldObject("GameController", "iPlayer", c => null);
        // The speed label is the store of the shown speed (GameUI.SetSpeedValue parses it): the scene starts it at 0.
        EngineHost.SetFieldObject("GameUI", "iSpeedValue", c =>
        {
            UILabel label = EngineHost.NewPlaceholder("iSpeedValue", c).AddComponent<UILabel>();
            label.text = "0";
            return label;
        });
        // StartScene: the older zoo panel carries its UIStartZoo (nothing in the code asks for it before a tap does).
        EngineHost.SetFieldObject("StartUI", "iUIZooUI", c =>
        {
            GameObject panel = EngineHost.NewPlaceholder("iUIZooUI", c);
            panel.AddComponent<UIStartZoo>();
            return panel;
        });
        // StartScene: the level map carries its UIStartLevel (only SinaSdk asks for it, after a distance rank).
        EngineHost.SetFieldObject("StartUI", "iUILevel", c =>
        {
            GameObject panel = EngineHost.NewPlaceholder("iUILevel", c);
            panel.AddComponent<UIStartLevel>();
            return panel;
        });
        // StartScene: the older zoo's pick list starts with no dragon picked (its price starts at 0).
        EngineHost.SetFieldObject("ListItemZooDragonOperate", "Select", c =>
        {
            UICheckbox box = EngineHost.NewPlaceholder("Select", c).AddComponent<UICheckbox>();
            box.startsChecked = false;
            return box;
        });
        // StartScene: the settings' checkboxes and sliders report to the settings panel.
        foreach (string wiring in new[] { "iBackS.SetBackSound", "iEffectS.SetEffectSound", "iMessage.SetMessage", "iVoice.SetVoice" })
        {
            string[] names = wiring.Split('.');
            EngineHost.SetFieldObject("UIStartSetting", names[0], c =>
            {
                UICheckbox box = EngineHost.NewPlaceholder(names[0], c).AddComponent<UICheckbox>();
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
                UISlider slider = EngineHost.NewPlaceholder(names[0], c).AddComponent<UISlider>();
                slider.thumb = EngineHost.NewPlaceholder("thumb", slider).transform;
                slider.eventReceiver = c.gameObject;
                slider.functionName = names[1];
                return slider;
            });
        }
        // StartScene: buttons whose message the code names at run time send it to the panel that holds them.
        foreach (string field in new[] { "UIStartZooNewDragonShow.BtnOperateLeft", "UIStartZooNewDragonShow.BtnOperateRight",
            "UIStartRideNewUpdate.BtnUpdate" })
        {
            string[] names = field.Split('.');
            EngineHost.SetFieldObject(names[0], names[1], c =>
            {
                GameObject button = EngineHost.NewPlaceholder(names[1], c);
                button.AddComponent<UIButtonMessage>().target = c.gameObject;
                return button;
            });
        }
        // StartScene: the skill screen's upgrade button sends LvUpdate to the screen.
        EngineHost.SetFieldObject("UIStartSkill", "BtnUpdate", c =>
        {
            GameObject button = EngineHost.NewPlaceholder("BtnUpdate", c);
            UIButtonMessage message = button.AddComponent<UIButtonMessage>();
            message.target = c.gameObject;
            message.functionName = "LvUpdate";
            return button;
        });
        // StartScene: the ride screen's and its upgrade panel's confirm pop-up holds its text and buttons.
        foreach (string field in new[] { "UIStartRideNew.OperateByCashText", "UIStartRideNew.BtnByCashOK",
            "UIStartRideNew.BtnByCashCancel", "UIStartRideNewUpdate.OperateByCashText", "UIStartRideNewUpdate.BtnByCashOK",
            "UIStartRideNewUpdate.BtnByCashCancel" })
        {
            string[] names = field.Split('.');
            EngineHost.SetFieldObject(names[0], names[1], c => EngineHost.NewPlaceholder(names[1],
                (c is UIStartRideNew ? ((UIStartRideNew)c).UIOperateByCash : ((UIStartRideNewUpdate)c).UIOperateByCash).transform));
        }
        // The relive, result and pause panels hold their own labels and buttons, hidden with the panel.
        foreach (string field in new[] { "iReliveTitle", "iReliveDragIcon", "iReliveDragCount", "iReliveTime", "iReliveTip",
            "iReliveRun", "iReliveRunOffset", "iReliveMoney", "iReliveDragFragment", "iInfoTitle", "iBtnReliveOK",
            "iBtnReliveCancel", "iReliveYiLong" })
        {
            EngineHost.SetFieldObject("UIGameResult", field, c => EngineHost.NewPlaceholder(field, ((UIGameResult)c).iRelive.transform));
        }
        foreach (string field in new[] { "iTitle", "iOverRunTitle", "iOverRun", "iItemTitle", "iOverMoney", "iOverMoneyReward",
            "iOverDragFragment", "iOverDragonCount", "iOverSkillCount", "iMissionTitle", "iMission", "iScore", "iBtnReplay",
            "iBtnDoubleMoney", "iDoubleMoneyText", "iDoubleMoneyIcon", "iDoubleMoneyBg" })
        {
            EngineHost.SetFieldObject("UIGameResult", field, c => EngineHost.NewPlaceholder(field, ((UIGameResult)c).iOver.transform));
        }
        foreach (string field in new[] { "iTips", "iTitle", "iBtnReplay", "iBtnHome", "iUIDragon" })
        {
            EngineHost.SetFieldObject("UIGamePause", field, c => EngineHost.NewPlaceholder(field, ((UIGamePause)c).iPause.transform));
        }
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
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    static void Tap(string[] words, TextWriter output)
    {
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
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
        string method = words[2];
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
            return GameObject.Find(aValue);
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
            List<string> names = new List<string>();
            for (Transform t = label.transform; t != null; t = t.parent)
            {
                names.Insert(0, t.name);
            }
            output.WriteLine(string.Join("/", names) + ": " + label.text);
        }
    }
}
