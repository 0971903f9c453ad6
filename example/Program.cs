/*
 * Runs the game from standard input instead of a player's touches. Main builds the scene and runs
 * one frame. It then reads one command per line, runs it and advances sixty frames. Run parses
 * each line and hands it to Cell, Tap, Drag, Press, a plain wait or Look. Tap and Drag feed
 * pointer positions to Input frame by frame, Press calls a component method by reflection, and
 * Look prints what the scene's singletons hold. Nothing but the scene itself carries over from one
 * command to the next.
 */
using System;
using System.Linq;
using System.Text;
using MIVOBEX.Grids;
using PELRINO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the scene, runs frames and passes on the player's input, read
/// as commands from standard input.
/// </summary>
public static class Host
{
    const string Commands = "commands: cell N | tap X Y | drag X1 Y1 X2 Y2 | press OBJECT METHOD [ARG] | wait N | look";

    static void Main()
    {
        SceneBuilder.Build();
        PlayerLoop.Step();
        string line;
        // The loop ends at the end of input. A blank line has no command word, so it matches no
        // case and prints the usage text.
        while ((line = Console.ReadLine()) != null)
        {
            if (!Run(line))
            {
                Console.WriteLine(Commands);
            }
            // One second of game time after each command.
            PlayerLoop.Step(60);
        }
    }

    // Runs one command; false when the line can't be read.
    static bool Run(string line)
    {
        // Words are split on spaces only and empty ones are dropped, so "tap  10   20" reads as
        // three words.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every word after the command is parsed. A word that is not a number becomes NaN, so "tap
        // 10 x" gives [10, NaN] and numeric is false.
        var numbers = words.Skip(1).Select(word => float.TryParse(word, out var number) ? number : float.NaN).ToArray();
        bool numeric = !numbers.Any(float.IsNaN);
        // The case is chosen by the command word and the count of words after it. "drag 0 0 100
        // 50" matches ("drag", 4), while a line with no words gives (null, 0) and matches nothing.
        // Only press skips the numeric check, since it takes names.
        switch ((words.FirstOrDefault(), numbers.Length))
        {
            case ("cell", 1) when numeric:
                Cell((int)numbers[0]);
                return true;
            case ("tap", 2) when numeric:
                Tap(numbers[0], numbers[1]);
                return true;
            case ("drag", 4) when numeric:
                Drag(numbers[0], numbers[1], numbers[2], numbers[3]);
                return true;
            // Both "press A B" and "press A B C" land here; words.Skip(3) gives the optional
            // argument or an empty array.
            case ("press", 2):
            case ("press", 3):
                Press(words[1], words[2], words.Skip(3).ToArray());
                return true;
            case ("wait", 1) when numeric:
                // A fractional count is truncated, so "wait 2.5" runs 2 frames.
                PlayerLoop.Step((int)numbers[0]);
                return true;
            case ("look", 0):
                Console.Write(Look());
                return true;
        }
        return false;
    }

    // A tap on level cell n: the pointer goes down on the list, then the cell's button is pressed.
    public static void Cell(int n)
    {
        var content = MenuController.Instance.menuGridAdapter.Content;
        content.GetComponent<ContentTest>().OnPointerDown(new PointerEventData(EventSystem.current));
        PlayerLoop.Step(3);
        // The search runs after the three pointer-down frames. When no cell has that index,
        // nothing is pressed and no message is printed.
        var cell = content.GetComponentsInChildren<CellBtn>().FirstOrDefault(button => button.cellLevelIndex == n);
        if (cell != null)
        {
            Press(cell, "BtnPush");
        }
    }

    public static void Tap(float x, float y)
    {
        Input.SetPointer(new Vector3(x, y, 0), true);
        PlayerLoop.Step();
        Input.SetPointer(new Vector3(x, y, 0), false);
        PlayerLoop.Step();
    }

    public static void Drag(float x1, float y1, float x2, float y2)
    {
        Input.SetPointer(new Vector3(x1, y1, 0), true);
        PlayerLoop.Step();
        for (int i = 1; i <= 10; i++)
        {
            // i runs from 1 to 10, so the pointer moves in ten equal steps and the last held
            // position is the end point. For "drag 0 0 100 0" it passes x 10, 20 and so on up to
            // 100 before release.
            Input.SetPointer(Vector3.Lerp(new Vector3(x1, y1, 0), new Vector3(x2, y2, 0), i / 10f), true);
            PlayerLoop.Step();
        }
        Input.SetPointer(new Vector3(x2, y2, 0), false);
        PlayerLoop.Step();
    }

    // What a UI button does: calls the method on the component of the active GameObject that has it.
    public static void Press(string objectName, string methodName, params string[] args)
    {
        // GameObject.Find returns only active objects, so naming a hidden panel prints the "No ...
        // with ..." message.
        var target = GameObject.Find(objectName);
        // Only components on the found object itself count, since the gameObject test drops those
        // on its children. A component must also have a public method of that name, and the first
        // such one wins.
        var component = target?.transform.GetComponentsInChildren<MonoBehaviour>().FirstOrDefault(c => c.gameObject == target && c.GetType().GetMethod(methodName) != null);
        if (component == null)
        {
            Console.WriteLine($"No {objectName} with {methodName}");
            return;
        }
        Press(component, methodName, args);
    }

    // An exception from the pressed method is logged, as Unity logs it.
    static void Press(MonoBehaviour component, string methodName, params string[] args)
    {
        try
        {
            var method = component.GetType().GetMethod(methodName);
            // Each string argument is converted to its parameter's type, so "5" becomes 5 for an
            // int parameter. Parameters past the given arguments get their declared default.
            var values = method.GetParameters().Select((p, i) => i < args.Length ? Convert.ChangeType(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            method.Invoke(component, values);
        }
        catch (Exception e)
        {
            // Invoke wraps whatever the method throws in a TargetInvocationException, so the inner
            // exception is logged. A conversion failure has no inner exception and is logged as it
            // is.
            Debug.LogError(e.InnerException ?? e);
        }
    }

    // What the screen shows.
    public static string Look()
    {
        var text = new StringBuilder();
        var menu = MenuController.Instance;
        // The menu is shown while the gaming pivot is inactive, which is how SceneBuilder leaves
        // it.
        if (!menu.gamingPivot.activeSelf)
        {
            foreach (var cell in menu.menuGridAdapter.Content.GetComponentsInChildren<CellBtn>())
            {
                // CellBtn sits on a child of the cell, so its parent holds the sibling Image and
                // LevelName views.
                var views = cell.transform.parent;
                var image = views.Find("Image").GetComponent<Image>();
                text.AppendLine($"cell {cell.cellLevelIndex}: {views.Find("LevelName").GetComponent<Text>().text} {(cell.isLock ? "locked" : "open")}, image {(image.enabled && image.sprite != null ? image.sprite.name : "none")}");
            }
        }
        else
        {
            var ldr = GamingUI.Instance.ldrController;
            if (NextFind.Instance.GetComponent<CanvasGroup>().alpha > 0)
            {
                // Each child of the preview camera is one part shown as next.
                foreach (Transform preview in NextFind.Instance.renderCam.transform)
                {
                    text.AppendLine($"next part: {preview.name} {preview.GetComponent<Renderer>().sharedMaterial.name}");
                }
            }
            var hint = BtnShowHint.Instance;
            if (hint.GetComponent<CanvasGroup>().alpha > 0)
            {
                text.AppendLine($"hint: {hint.numText.text}{(hint.videoImg.enabled ? " (video)" : "")}");
            }
            foreach (var piece in ldr.legoSelectPart.GetComponentsInChildren<Rigidbody>())
            {
                // Coordinates are printed as whole screen pixels, the form tap and drag take, so a
                // listed piece can be dragged by its printed position.
                var screen = Camera.main.WorldToScreenPoint(piece.position);
                text.AppendLine($"piece {piece.name} {piece.GetComponent<Renderer>().sharedMaterial.name} at {screen.x:F0} {screen.y:F0}");
            }
            var parts = ldr.legoPivot.GetComponentsInChildren<Renderer>();
            // A renderer that still uses the highlight material counts as not placed. The total is
            // the pivot's count of direct children.
            text.AppendLine($"placed {parts.Count(p => p.sharedMaterial != ldr.highLightMat)} of {ldr.legoPivot.transform.childCount}");
            if (GamingUI.Instance.winPanel.activeSelf)
            {
                text.AppendLine("win panel");
            }
        }
        var fakeAds = FakeAds.instance;
        // Fake ad panels are listed in both views, and the reward video adds its countdown text.
        foreach (var panel in new[] { fakeAds.TopBanner, fakeAds.BottomBanner, fakeAds.Interstitial, fakeAds.RewardVideo }.Where(p => p.activeSelf))
        {
            text.AppendLine($"fake ad: {panel.name}{(panel == fakeAds.RewardVideo ? " " + fakeAds.rewardVideoCountTimeText.text : "")}");
        }
        return text.ToString();
    }
}
