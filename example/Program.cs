// The start: does the engine's part for this game and no more. It builds the scenes in code
// with blank art, hands them to the engine's stand-in and reads a player's commands.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
    public static bool running;
    static readonly string[] games = { "fichas", "piezas", "match" };

    static Program()
    {
        Application.quitting += () => running = false;
    }

    public static void Main()
    {
        Start();
        string line;
        while (running && (line = System.Console.ReadLine()) != null) Command(line);
    }

    public static void Start()
    {
        Engine.Scenes = new (string, System.Action)[]
        {
            ("Inicio", Title), ("Cuarto", Room), ("Parque", Room), ("Calle", Room),
        };
        running = true;
        SceneManager.LoadScene(0);
        Engine.Frame();
        Engine.Frame();
    }

    // One command, then one frame.
    public static void Command(string line)
    {
        string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        GameObject target = w.Length > 1 ? GameObject.Find(w[1]) : null;
        bool named = w[0] == "click" && w.Length == 2 || new[] { "hover", "leave", "call", "hide" }.Contains(w[0]);
        if (named && !target)
        {
            System.Console.WriteLine("No object " + (w.Length > 1 ? w[1] : ""));
            return;
        }
        try
        {
            Run(w, target);
        }
        catch (System.Exception)
        {
            System.Console.WriteLine("Commands: wait S, click NAME, click X Y, drag X1 Y1 X2 Y2, hover NAME, leave NAME, call NAME METHOD [ARG], hide NAME, look");
            return;
        }
        if (running) Engine.Frame();
    }

    static void Run(string[] w, GameObject target)
    {
        switch (w[0])
        {
            case "wait":
                for (int i = (int)System.Math.Round(float.Parse(w[1]) / Time.deltaTime); i > 1; i--) Engine.Frame();
                break;
            case "click":
                Input.mousePosition = w.Length > 2 ? Point(w, 1) : target.transform.position;
                Engine.Press(w.Length > 2 ? Engine.ObjectAt(Input.mousePosition) : target);
                Engine.Release();
                break;
            case "drag":
                Input.mousePosition = Point(w, 1);
                Engine.Press(Engine.ObjectAt(Input.mousePosition));
                Engine.Frame();
                Input.mousePosition = Point(w, 3);
                Engine.Frame();
                Engine.Release();
                break;
            case "hover":
            case "leave":
                Engine.Hover(target, w[0] == "hover");
                break;
            case "call":
                object arg = w.Length < 4 ? null : int.TryParse(w[3], out int n) ? n : GameObject.Find(w[3]) ?? (object)w[3];
                target.SendMessage(w[2], arg);
                break;
            case "hide":
                target.SetActive(false);
                break;
            case "look":
                Look();
                break;
            default:
                throw new System.ArgumentException(w[0]);
        }
    }

    static Vector3 Point(string[] w, int i) => new Vector3(float.Parse(w[i]), float.Parse(w[i + 1]));

    // Every active object of the scene, with what it shows, then the saved progress.
    static void Look()
    {
        foreach (GameObject go in (GameObject[])Object.FindObjectsOfType(typeof(GameObject)))
        {
            string line = go.name + " " + go.transform.position;
            if (go.transform.localScale != new Vector3(1, 1, 1)) line += " scale " + go.transform.localScale;
            Sprite sprite = go.GetComponent<Image>()?.sprite ?? go.GetComponent<SpriteRenderer>()?.sprite;
            if (sprite) line += " sprite " + sprite.name;
            string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMesh>()?.text;
            if (text != null) line += " text \"" + text + "\"";
            if (go.GetComponent<Slider>()) line += " value " + go.GetComponent<Slider>().value;
            if (go.GetComponent<Button>()) line += go.GetComponent<Button>().interactable ? " interactable" : " not interactable";
            string state = go.GetComponent<Animator>()?.GetCurrentAnimatorStateInfo(0).ToString();
            if (!string.IsNullOrEmpty(state)) line += " state " + state;
            System.Console.WriteLine(line);
        }
        foreach (string key in games.SelectMany(g => Engine.Scenes.Skip(1).Select(s => g + s.name)))
            if (PlayerPrefs.GetInt(key) != 0) System.Console.WriteLine("saved " + key);
    }

    static GameObject Make(string name, GameObject parent, float x, float y, params System.Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    static AudioSource Sound(GameObject go, string clip, float seconds = 1)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = AudioClip.Create(clip, (int)(44100 * seconds), 1, 44100, false);
        return source;
    }

    static Button Button(GameObject parent, string name, float y, UnityEngine.Events.UnityAction onClick)
    {
        Button button = Make(name, parent, 0, y, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static void Title()
    {
        GameObject background = Make("Background", null, 0, 0, typeof(RectTransform), typeof(Image));
        GameObject menu = Make("Menu", null, 0, 0, typeof(RectTransform));
        Inicio inicio = menu.AddComponent<Inicio>();
        Button(menu, "Jugar", 1, () => inicio.StartGame(1));
        Button(menu, "Salir", 0, inicio.QuitGame);
        Button(menu, "Web", -1, () => inicio.OpenWeb("https://example.org/"));
        Background b = background.AddComponent<Background>();
        b.bSplash = Art("splash");
        b.bInicio = Art("inicio");
        b._Inicio = menu;
        b._Game = Make("Game", null, 0, 0, typeof(RectTransform));
        Make("Splash", null, 0, 0).AddComponent<Splash>().Menu = menu;
    }

    // Cuarto, Parque and Calle: the room spans (-10, -6) to (10, 6); each mini-game has its own
    // area further along x.
    static void Room()
    {
        GameObject camera = Make("Camera", null, 0, 0, typeof(Camera));
        camera.transform.localPosition = new Vector3(0, 0, -10);
        AudioSource music = Sound(camera, "music", 600);
        music.Play();
        GameObject player = Make("Player", null, -9, -5, typeof(Animator));
        Sound(player, "camara");
        Mom mom = Make("Mom", null, 9, -5, typeof(Animator)).AddComponent<Mom>();
        player.AddComponent<Kid>().MomTarget = mom;
        GameObject flash = Make("Flash", null, 0, 0, typeof(Animator));
        GameObject wall = Hidden(Make("Wall", null, 0, 0, typeof(RectTransform), typeof(Image)));
        GameObject next = Hidden(Make("Next", null, 9, 5));
        string[] names = { "Fondo", "Beba", "Cables", "CableRadio", "Tapa", "posteLuz", "Pozo", "Arbol", "posteCalle", "poste", "Gato" };
        Animator[] dangers = new Animator[3];
        for (int i = 0; i < names.Length; i++)
        {
            GameObject go = Make(names[i], null, i == 0 ? 0 : -8 + (i - 1) % 5 * 4, i == 0 ? 0 : i < 6 ? 3 : -2);
            if (i >= 1 && i <= 3) dangers[i - 1] = go.AddComponent<Animator>();
            Click click = go.AddComponent<Click>();
            click.isBackground = i == 0;
            click.playerAnim = player.GetComponent<Animator>();
            click.momAnim = mom.GetComponent<Animator>();
            click.flashAnim = flash.GetComponent<Animator>();
            click.wall = wall;
            click.Next = next;
            Sound(go, names[i]);
            go.AddComponent<BoxCollider2D>().size = i == 0 ? new Vector2(20, 12) : new Vector2(2, 2);
        }
        GameObject sonar = Make("Sonar", null, 8, -5, typeof(BoxCollider2D));
        Sound(sonar, "sonar");
        sonar.AddComponent<Sonar>();
        Make("MicroLicu", null, 8, 5);
        mom.wall = wall;
        mom.cameraMusic = music;
        mom.peligro1 = dangers[0];
        mom.peligro2 = dangers[1];
        mom.peligro3 = dangers[2];

        // Mini-game 1: cards.
        mom.miniGame1 = Make("MiniGame1", null, 100, 0, typeof(RectTransform));
        Fichas fichas = Make("Fichas", mom.miniGame1, 0, 0, typeof(RectTransform)).AddComponent<Fichas>();
        Sound(fichas.gameObject, "ficha");
        fichas.sprites = Enumerable.Range(0, 4).Select(i => Art("ficha" + i)).ToArray();
        for (int i = 0; i < 8; i++)
        {
            GameObject card = Make("Card" + i, fichas.gameObject, i % 4 * 3, i / 4 * 3,
                typeof(RectTransform), typeof(Image), typeof(Animator), typeof(Button));
            card.GetComponent<Button>().onClick.AddListener(() => fichas.OnClickFicha(card));
        }
        fichas.end = Make("FichasEnd", mom.miniGame1, 0, -4);
        Make("Effect", fichas.end, 0, 0, typeof(ParticleSystem), typeof(DestroySelf));
        Hidden(fichas.end);
        fichas.beba = dangers[0];
        fichas.ActionButton = Button(mom.miniGame1, "ActionButton", -6, () => { });
        Hidden(mom.miniGame1);

        // Mini-game 2: puzzle pieces; the first three are the targets.
        mom.miniGame2 = Make("MiniGame2", null, 200, 0, typeof(RectTransform));
        Piezas piezas = Make("Piezas", mom.miniGame2, 0, 0, typeof(RectTransform)).AddComponent<Piezas>();
        piezas.sprites = Enumerable.Range(0, 3).Select(i => Art("pieza" + i)).ToArray();
        for (int i = 0; i < 6; i++)
        {
            GameObject piece = Make("Pieza" + i, piezas.gameObject, i % 3 * 4, i < 3 ? 3 : -3,
                typeof(RectTransform), typeof(Image), typeof(BoxCollider2D));
            ((RectTransform)piece.transform).rect = new Rect(0, 0, 2, 2);
            piece.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
            if (i >= 3) piece.AddComponent<DragTransform>();
        }
        piezas.end = Hidden(Make("PiezasEnd", mom.miniGame2, 0, -6));
        piezas.cables = dangers[1];
        Hidden(mom.miniGame2);

        // Mini-game 3: match-three, shown at load; sGame's Start hides it.
        mom.miniGame3 = Make("MiniGame3", null, 300, 0, typeof(RectTransform));
        GameObject conditions = Make("Conditions", mom.miniGame3, 0, 0);
        conditions.AddComponent<GameOverCondition_Move>();
        conditions.AddComponent<GameClearCondition_Score>()._targetScore = 300;
        conditions.AddComponent<GameMessage>();
        Make("Label", mom.miniGame3, 0, 10, typeof(TextMesh));
        ClearConditionUI clear = Make("ClearUI", mom.miniGame3, -6, 6).AddComponent<ClearConditionUI>();
        clear.star = Enumerable.Range(0, 3).Select(i => Make("Star" + i, clear.gameObject, i - 1, 1, typeof(SpriteRenderer))).ToArray();
        clear.window = Make("ClearWindow", clear.gameObject, 0, 2);
        OverConditionUI over = Make("OverUI", mom.miniGame3, 6, 6).AddComponent<OverConditionUI>();
        over._text = Make("Moves", over.gameObject, 0, 0, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        over.window = Make("OverWindow", over.gameObject, 0, 2);
        sGame game = Make("Match", mom.miniGame3, 0, 0).AddComponent<sGame>();
        game._ganaste = Hidden(Make("Ganaste", mom.miniGame3, 0, 8));
        Sound(game._ganaste, "ganaste");
        game._perdiste = Hidden(Make("Perdiste", mom.miniGame3, 0, 8));
        Sound(game._perdiste, "perdiste");
        game._puzzlePrefab = Puzzle();
        game._hit = Engine.Prefab(new GameObject("Hit"));
        Sound(game._hit, "hit");
        Hit hit = game._hit.AddComponent<Hit>();
        for (int i = 0; i < 7; i++)
            typeof(Hit).GetField("HitClip" + i).SetValue(hit, AudioClip.Create("hit" + i, 44100, 1, 44100, false));
        game.Back = Button(mom.miniGame3, "Back", -9, () => { });
        game._movimientos = Make("Movimientos", mom.miniGame3, -6, 8, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        game._puntos = Make("Puntos", mom.miniGame3, 6, 8, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        game.libros = dangers[2];
        game.window = Make("MatchWindow", mom.miniGame3, 0, 12);
    }

    // The board's prefab: a 7 by 7 board from (297, -7), five kinds of block and a cream block.
    static GameObject Puzzle()
    {
        GameObject puzzle = Engine.Prefab(Make("Puzzle", null, 297, -7));
        GameSystem system = puzzle.AddComponent<GameSystem>();
        system._width = 7;
        system._height = 7;
        system._blockPrefabs = Enumerable.Range(0, 6).Select(i =>
        {
            GameObject block = Engine.Prefab(new GameObject(i < 5 ? "Block" + i : "Cream",
                i < 5 ? typeof(Blocks) : typeof(CreamBlock), typeof(SpriteRenderer), typeof(BoxCollider2D)));
            block.GetComponent<SpriteRenderer>().sprite = Art(block.name);
            return block;
        }).ToArray();
        system._missilePrefab = Engine.Prefab(new GameObject("Missile", typeof(BlockDestroyerMissile), typeof(SpriteRenderer)));
        return puzzle;
    }
}
