// The Unity player's part: builds each scene with the game's own scripts, runs the frames, turns typed lines
// into input and prints what the screen shows. The game's logic is all in src/.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns typed lines into play of the game's scenes. Run registers a builder for each scene name
/// and loads PreLoad. It then loops: it reads a line, passes it to Command and prints the screen,
/// until the engine reports quit or the input ends.
/// </summary>
public static class Player
{
    /// <summary>
    /// square is the Square template, built again on each Run and given to the Help and game
    /// scripts. hand is the Help scene's hand object, which PrintScreen reads to show where the
    /// tutorial points.
    /// </summary>
    static GameObject square, hand;

    public static void Main()
    {
        Run(Console.In);
    }

    public static void Run(TextReader input)
    {
        Engine.Reset();
        square = Engine.Asset(SquarePrefab());
        AddScene("PreLoad", () => Script<PreLoad>());
        AddScene("Home", () =>
        {
            Script<HomeManager>().background = Background();
            Script<NotiManager>();
        });
        AddScene("Help", () =>
        {
            HelpManager help = Script<HelpManager>(2);
            help.background = Background();
            help.SquarePrefab = square;
            help.Hand = hand = new GameObject("Hand");
        });
        AddScene("Game Scene", () =>
        {
            Gmanager game = Script<Gmanager>(3);
            game.SquarePrefab = square;
            game.txtScore = Label("Score");
            game.txtTime = Label("Time");
            game.background = Background();
            game.GamePanel = new GameObject("GamePanel");
            game.PausePanel = new GameObject("PausePanel");
        });
        AddScene("PauseScene", () => Script<PauseManager>().background = Background());
        AddScene("GameOver", () =>
        {
            GameOverManager over = Script<GameOverManager>();
            over.background = Background();
            over.txtScore = Label("Score");
        });
        AddScene("Setting", () => Background());
        SceneManager.LoadScene("PreLoad");
        // Three frames run before the first screen is printed, so the start output already shows
        // where PreLoad's first frames lead.
        Engine.Run(3);
        PrintScreen();
        while (!Engine.quit)
        {
            Console.Write("> ");
            string line = input.ReadLine();
            if (line == null)
                break;
            // Splitting drops empty entries, so extra spaces are ignored. An empty line gives an
            // empty array, which falls through to the usage text.
            Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            PrintScreen();
        }
        // When input runs out, the engine is quit as if "quit" had been typed. When a command has
        // already quit, the loop stops without printing another prompt.
        if (!Engine.quit)
            Engine.Quit();
    }

    static void AddScene(string name, Action build)
    {
        Engine.AddScene(name, () =>
        {
            // Every scene gets a camera at (2,3,-10), the centre of the 5 by 7 board whose cells
            // run from (0,0) to (4,6). At 100 pixels per unit on a 500 by 700 screen, the view
            // spans x -0.5 to 4.5 and y -0.5 to 6.5, exactly the board.
            GameObject camera = new GameObject("Main Camera");
            camera.AddComponent<Camera>();
            camera.transform.position = new Vector3(2, 3, -10);
            build();
        });
    }

    /// <summary>
    /// Names the object after the script type. The requested AudioSources go on first, so they are
    /// already on the object when the script is added; the Help script gets two and the game script
    /// three.
    /// </summary>
    static T Script<T>(int sounds = 0) where T : MonoBehaviour
    {
        GameObject obj = new GameObject(typeof(T).Name);
        for (int i = 0; i < sounds; i++)
            obj.AddComponent<AudioSource>();
        return obj.AddComponent<T>();
    }

    /// <summary>
    /// PrintScreen reports the first Image's sprite as the background, and every scene except
    /// PreLoad builds exactly one Image, here.
    /// </summary>
    static GameObject Background()
    {
        GameObject obj = new GameObject("Background");
        obj.AddComponent<Image>();
        obj.AddComponent<ChangeBackGround>();
        return obj;
    }

    /// <summary>
    /// The object's name becomes the label PrintScreen puts before the text, as in "Score: 8".
    /// </summary>
    static Text Label(string name)
    {
        return new GameObject(name).AddComponent<Text>();
    }

    /// <summary>
    /// PrintScreen reads the Animator's state to mark a highlighted square. Raycast hits a square
    /// only within 0.4 units of its centre, so a point midway between two cells hits neither.
    /// </summary>
    static GameObject SquarePrefab()
    {
        GameObject obj = new GameObject("Square");
        obj.AddComponent<Square>();
        obj.AddComponent<Animator>();
        obj.AddComponent<BoxCollider2D>().size = new Vector2(.8f, .8f);
        obj.AddComponent<SpriteRenderer>();
        new GameObject("Face").AddComponent<SpriteRenderer>().transform.parent = obj.transform;
        new GameObject("Line").AddComponent<LineRenderer>().transform.parent = obj.transform;
        return obj;
    }

    static void Command(string[] words)
    {
        switch (words.FirstOrDefault())
        {
            // A bare "press" with no name falls through to the usage text.
            case "press" when words.Length > 1:
                Press(words[1]);
                Engine.Run(2);
                break;
            // Every word after "drag" must be an integer pair "x,y". With no pairs at all, All is
            // true and the drag only runs 60 frames.
            case "drag" when words.Skip(1).All(word => word.Split(',') is [string x, string y] && int.TryParse(x, out _) && int.TryParse(y, out _)):
                for (int i = 1; i < words.Length; i++)
                {
                    string[] cell = words[i].Split(',');
                    // A cell maps to the screen point of its centre: 1,0 becomes ((1-2)*100+250,
                    // (0-3)*100+350) = (150, 50).
                    Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(int.Parse(cell[0]), int.Parse(cell[1])));
                    // The button goes down on the first cell and up on the last, one frame per
                    // cell, so a one-cell drag presses and releases in the same frame. The 60
                    // frames afterwards let moves play out.
                    Input.mouseDown = i == 1;
                    Input.mouseUp = i == words.Length - 1;
                    Engine.Run(1);
                }
                Engine.Run(60);
                break;
            case "escape":
                Input.escape = true;
                Engine.Run(2);
                break;
            case "wait" when words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                // Counts 60 frames per second and truncates: "wait 0.5" runs 30 frames, and "wait
                // 0.01" runs none.
                Engine.Run((int)(seconds * 60));
                break;
            case "pause":
            case "resume":
                Engine.Send("OnApplicationPause", words[0] == "pause");
                break;
            case "quit":
                Engine.Quit();
                break;
            default:
                Console.WriteLine("commands: press NAME, drag X,Y X,Y ..., escape, wait SECONDS, pause, resume, quit");
                break;
        }
    }

    // A click on the button that calls a script's public method.
    static void Press(string name)
    {
        // Scripts are tried in the order Engine.Find returns them. Only the first whose own class
        // declares a public, parameterless instance method with exactly that name is called;
        // DeclaredOnly skips inherited methods.
        foreach (MonoBehaviour script in Engine.Find<MonoBehaviour>())
        {
            MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            if (method != null)
            {
                method.Invoke(script, null);
                return;
            }
        }
        Console.WriteLine("no button " + name + " in " + Engine.scene);
    }

    static void PrintScreen()
    {
        Console.WriteLine("scene: " + Engine.scene);
        Sprite sprite = Engine.Find<Image>().Select(image => image.sprite).FirstOrDefault();
        Console.WriteLine("background: " + (sprite == null ? "none" : sprite.name));
        foreach (Text text in Engine.Find<Text>())
            Console.WriteLine(text.gameObject.name + ": " + text.text);
        Square[] squares = Engine.Find<Square>().ToArray();
        // The board prints only when some Square exists, top row first, six characters per cell. A
        // cell shows the number right-aligned in five places plus "*" when its Animator last
        // played HighLight. It shows a dot when no square sits exactly at integer (x,y) with z 0,
        // so a square still moving shows as a gap.
        for (int y = 6; y >= 0 && squares.Length > 0; y--)
        {
            string row = "";
            for (int x = 0; x < 5; x++)
            {
                Square s = squares.FirstOrDefault(q => q.transform.position.x == x && q.transform.position.y == y && q.transform.position.z == 0);
                row += s == null ? "    . " : s.num.ToString().PadLeft(5) + (s.GetComponent<Animator>().state == "HighLight" ? "*" : " ");
            }
            Console.WriteLine(row);
        }
        // The hand's position is rounded to whole cells, as in "hand: 2,4".
        if (hand != null && hand.activeSelf)
            Console.WriteLine("hand: " + Math.Round(hand.transform.position.x) + "," + Math.Round(hand.transform.position.y));
    }
}
