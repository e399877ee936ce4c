/*
 * Tests drive the game through text commands given to Program.Command and read the outcome back
 * from objects found by name, their components, animator state names, PlayerPrefs and the captured
 * console output. xUnit builds a new instance for each test, so the constructor resets state every
 * time. It redirects Console into a StringWriter, seeds Random with 7, clears PlayerPrefs and
 * starts the program, so each test begins at the splash with the same random sequence. Parallel
 * runs are turned off because Console, PlayerPrefs and the scene are shared by the whole process.
 * Room and Board rebuild a scene or a fixed match-three grid before a test acts.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays through the scenes that the start builds, with the start's commands.
public class GameTests
{
    /// <summary>
    /// Holds every console line of the test, which Count and the Contains and Single checks search.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        System.Console.SetOut(output);
        // A fixed seed makes any random draws the game takes repeat from run to run.
        UnityEngine.Random.InitState(7);
        // Progress keys set by an earlier test, such as fichasCuarto, would otherwise change which
        // routes and end screens a test sees.
        PlayerPrefs.DeleteAll();
        Program.Start();
    }

    static void Play(params string[] commands)
    {
        foreach (string command in commands) Program.Command(command);
    }

    /// <summary>
    /// Find gives null for a name not in the scene, so this throws NullReferenceException there;
    /// when names repeat, the first live match is used.
    /// </summary>
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Tests compare this with a state name, or with "" where they expect no state to have been
    /// set.
    /// </summary>
    static string State(string name) => Get<Animator>(name).GetCurrentAnimatorStateInfo(0).ToString();

    /// <summary>
    /// Lines are trimmed and compared whole, so "Gato" counts a line that is exactly Gato and not
    /// one that merely contains it.
    /// </summary>
    int Count(string line) => output.ToString().Split('\n').Count(l => l.Trim() == line);

    /// <summary>
    /// Starts the program again, skips the splash through the menu's StartGame with the scene
    /// number, then lets 0.1 seconds pass before the test acts.
    /// </summary>
    static void Room(int scene = 1)
    {
        Program.Start();
        Play("call Splash StartMenu", "call Menu StartGame " + scene, "wait 0.1");
    }

    // Opens the match-three game on a board of the types (x + 2y) % 5, which holds no line,
    // with the given cells set to other block prefabs (5 is the cream block).
    static GameSystem Board(params (int x, int y, int type)[] cells)
    {
        Room();
        Play("call Player MomOpenMiniGame 3");
        GameSystem system = Object.FindObjectOfType<GameSystem>();
        MethodInfo create = typeof(GameSystem).GetMethod("CreateBlock", BindingFlags.NonPublic | BindingFlags.Instance);
        // All 49 cells are destroyed and recreated; _boards is indexed [y, x]. Horizontal
        // neighbours differ by 1 mod 5 and vertical ones by 2 mod 5, so no two adjacent cells
        // match. With (0,0,3) and (1,0,3), row 0 reads 3,3,2,3,4,0,1.
        for (int y = 0; y < 7; y++)
            for (int x = 0; x < 7; x++)
            {
                Object.Destroy(system._boards[y, x].gameObject);
                // When a cell is listed twice, its first entry wins; unlisted cells take the
                // pattern type.
                int type = cells.Where(c => c.x == x && c.y == y).Select(c => c.type).DefaultIfEmpty((x + 2 * y) % 5).First();
                create.Invoke(system, new object[] { type, x, y });
            }
        return system;
    }

    /// <summary>
    /// Cells become click points by fixed offsets: cell (2, 0) is clicked at (299, -7) and cell (3,
    /// 0) at (300, -7).
    /// </summary>
    static void Swap(int x1, int y1, int x2, int y2) =>
        Play($"click {297 + x1} {y1 - 7}", $"click {297 + x2} {y2 - 7}");

    [Fact]
    public void SplashShowsTheMenuAfterTwoSeconds()
    {
        Assert.Equal("splash", Get<Image>("Background").sprite.name);
        // At 1.9 seconds the menu is not up yet; another 0.1 seconds brings it.
        Play("wait 1.9");
        Assert.Null(GameObject.Find("Menu"));
        Play("wait 0.1");
        Assert.Equal("inicio", Get<Image>("Background").sprite.name);
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Null(GameObject.Find("Game"));
    }

    [Fact]
    public void StartMenuShowsTheMenuAndRemovesTheSplash()
    {
        Play("call Splash StartMenu");
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Null(GameObject.Find("Splash"));
    }

    [Fact]
    public void MenuClearsProgressOpensTheWebStartsAndQuits()
    {
        PlayerPrefs.SetInt("fichasCuarto", 1);
        // Web must write its line exactly once, and Salir must clear Program.running; running is
        // set back before Jugar so that the last click is still taken.
        Play("call Splash StartMenu", "click Web", "click Salir");
        Assert.Equal(0, PlayerPrefs.GetInt("fichasCuarto"));
        Assert.Equal(1, Count("Opens https://example.org/"));
        Assert.False(Program.running);
        Program.running = true;
        Play("click Jugar");
        Assert.Equal("Cuarto", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RoomClicksPlayTheirStatesUnlessAClickOrTheWallShows()
    {
        Room();
        Play("hover Fondo");
        Assert.Equal("overBG", State("Player"));
        Play("click Fondo");
        Assert.Equal("clickBG", State("Player"));
        Assert.True(Get<AudioSource>("Fondo").isPlaying);
        Play("wait 1", "hover Gato");
        Assert.Equal("overO", State("Player"));
        // Beba is clicked while Gato's clickO state is playing: the state stays clickO, Gato's
        // line appears once and Beba's sound does not start.
        Play("click Gato", "click Beba");
        Assert.Equal("clickO", State("Player"));
        Assert.Equal(1, Count("Gato"));
        Assert.False(Get<AudioSource>("Beba").isPlaying);
        // Once a mini-game is open, a room click no longer sets any state.
        Play("wait 1", "call Player MomOpenMiniGame 1", "click Gato");
        Assert.Equal("", State("Player"));
    }

    [Fact]
    public void PhotosShowTheirStatesWallAndFlash()
    {
        Room();
        Play("click Tapa");
        Assert.Equal("Foto", State("Player"));
        Assert.Equal("Flash", State("Flash"));
        Assert.Equal(0, Get<Image>("Wall").color.a);
        Play("hide Wall", "wait 1", "click Pozo");
        Assert.Equal("Foto3", State("Player"));
        Assert.Equal("Flash", State("Flash"));
        Play("hide Wall", "wait 1", "click posteCalle");
        Assert.Equal("Foto2", State("Player"));
        // With piezasCuarto done, posteLuz still gives Foto but the flash no longer plays; poste
        // then gives clickO and removes Wall.
        PlayerPrefs.SetInt("piezasCuarto", 1);
        Play("hide Wall", "wait 1", "click posteLuz");
        Assert.Equal("Foto", State("Player"));
        Assert.Equal("", State("Flash"));
        Play("hide Wall", "wait 1", "click poste");
        Assert.Equal("clickO", State("Player"));
        Assert.Null(GameObject.Find("Wall"));
    }

    [Theory]
    [InlineData("Beba", "fichas", "gotoBeba")]
    [InlineData("Cables", "piezas", "gotoCables")]
    [InlineData("CableRadio", "match", "gotoLibros")]
    public void MomWalksToADangerWhileItsGameIsUnfinished(string danger, string game, string route)
    {
        // Each row names the clicked object, the progress key prefix and the route Mom walks. For
        // Beba, fichasCuarto alone sends her along gotoBeba; once fichasParque is also set, the
        // click leaves her with no state.
        Room(2);
        PlayerPrefs.SetInt(game + "Cuarto", 1);
        Play("click " + danger);
        Assert.Equal(route, State("Mom"));
        PlayerPrefs.SetInt(game + "Parque", 1);
        Play("wait 1", "click " + danger);
        Assert.Equal("", State("Mom"));
    }

    [Fact]
    public void OpeningAMiniGameDimsStopsFreezesAndRebuildsTheBoard()
    {
        Room();
        Animator beba = Get<Animator>("Beba");
        Play("call Player MomOpenMiniGame 3");
        // Opening the match-three dims Wall to alpha 0.59, stops the camera's sound and disables
        // Beba's Animator.
        Assert.Equal(0.59f, Get<Image>("Wall").color.a);
        Assert.False(Get<AudioSource>("Camera").isPlaying);
        Assert.False(beba.enabled);
        GameSystem first = Object.FindObjectOfType<GameSystem>();
        // Count(b => b) uses Object's bool conversion, so destroyed blocks are not counted.
        Assert.Equal(49, first._boards.Cast<Blocks>().Count(b => b));
        Play("call Mom OpenMiniGame 3");
        // Opening the game again destroys the first GameSystem, which now converts to false, and
        // leaves exactly one in the scene.
        Assert.False(first);
        Assert.Single(Object.FindObjectsOfType(typeof(GameSystem)));
    }

    [Fact]
    public void CardsKeepPairsTurnBackOthersAndFinish()
    {
        Room();
        Play("call Player MomOpenMiniGame 1");
        // Groups the eight cards by sprite name; the test assumes each name is on exactly two
        // cards.
        string[][] pairs = Enumerable.Range(0, 8).Select(i => "Card" + i)
            .GroupBy(c => Get<Image>(c).sprite.name).Select(g => g.ToArray()).ToArray();
        // Pair 0 is matched and its button disabled; pair 1 and pair 2 cards are a mismatch; the
        // fifth click, on a pair 3 card, comes while they are up and leaves that card
        // non-interactable until a second passes.
        Play("click " + pairs[0][0], "click " + pairs[0][1], "click " + pairs[1][0], "click " + pairs[2][0], "click " + pairs[3][0]);
        Assert.False(Get<Button>(pairs[0][0]).enabled);
        Assert.False(Get<Button>(pairs[3][0]).interactable);
        Play("wait 1");
        Assert.Equal("Revert", State(pairs[1][0]));
        Assert.Equal("Revert", State(pairs[2][0]));
        Assert.True(Get<Button>(pairs[3][0]).interactable);
        Play(pairs.Skip(1).SelectMany(p => p).Select(c => "click " + c).ToArray());
        Assert.NotNull(GameObject.Find("FichasEnd"));
        Assert.Equal(1, PlayerPrefs.GetInt("fichasCuarto"));
        Assert.Equal("bebaOso", State("Beba"));
    }

    [Fact]
    public void PiecesSnapOntoTheirTargetsOnlyAndFinish()
    {
        Room();
        Play("call Player MomOpenMiniGame 2");
        // The first three children are targets and the rest are pieces, each matched to the target
        // of the same name.
        Transform[] slots = GameObject.Find("Piezas").transform.Cast<Transform>().ToArray();
        Transform piece = slots[3], wrong = slots.Take(3).First(t => t.name != piece.name);
        // Dropping a piece on a target of another name leaves it at the drop height of -3.
        Play($"drag {piece.position.x} -3 {wrong.position.x} 3");
        Assert.Equal(-3, piece.position.y);
        foreach (Transform p in slots.Skip(3))
        {
            Transform target = slots.Take(3).Single(t => t.name == p.name);
            Play($"drag {p.position.x} -3 {target.position.x} 3");
            Assert.Equal(target.position, p.position);
        }
        Assert.NotNull(GameObject.Find("PiezasEnd"));
        Assert.Equal(1, PlayerPrefs.GetInt("piezasCuarto"));
        Assert.Equal("cablesCorrecto", State("Cables"));
        Assert.Null(GameObject.Find("MicroLicu"));
    }

    [Fact]
    public void MatchThreeUndoesSwapsWithoutALineAndScoresLines()
    {
        // Swapping (4,0) and (5,0) turns row 0 into 3,3,2,3,0,4,1 with row 1 at 2,3,4,0,1,2,3,
        // which makes no line, so the swap is undone and no move is counted. Swapping (2,0) and
        // (3,0) gives 3,3,3 and scores.
        GameSystem system = Board((0, 0, 3), (1, 0, 3));
        Blocks block = system._boards[0, 4];
        Swap(4, 0, 5, 0);
        Assert.Equal(block, system._boards[0, 4]);
        Assert.Equal("0", Get<Text>("Movimientos").text);
        Swap(2, 0, 3, 0);
        Assert.Equal("1", Get<Text>("Movimientos").text);
        Assert.Equal("2999", Get<Text>("Moves").text);
        Play("wait 0.1");
        Assert.True(system.nowScore() >= 30);
        // The slider shows the score as a fraction of 300, so a score of 30 reads 0.1.
        Assert.Equal(system.nowScore() / 300f, Get<Slider>("Puntos").value);
        Assert.Equal(49, system._boards.Cast<Blocks>().Count(b => b));
        Assert.Contains(" sounds hit", output.ToString());
    }

    [Fact]
    public void MatchThreeIsWonAtTheTargetAndLostWithoutMoves()
    {
        // The same board as the previous test; with the target lowered to 30, the one scoring swap
        // wins.
        GameSystem system = Board((0, 0, 3), (1, 0, 3));
        Object.FindObjectOfType<GameClearCondition_Score>()._targetScore = 30;
        Swap(2, 0, 3, 0);
        Assert.NotNull(GameObject.Find("Ganaste"));
        Assert.Equal(1, PlayerPrefs.GetInt("matchCuarto"));
        Assert.Equal("librosCorrecto", State("CableRadio"));
        Assert.Equal(new Vector3(0.82f, 0.9f), Get<Transform>("Star1").localScale);
        Assert.Contains(GameObject.Find("ClearUI").transform.Cast<Transform>(),
            t => t.GetComponent<TextMesh>()?.text?.EndsWith("/30") == true);

        // Board calls Room, which restarts the program, so the won game is gone; with one move
        // left, that swap now loses instead.
        Board((0, 0, 3), (1, 0, 3));
        Object.FindObjectOfType<GameOverCondition_Move>()._move = 1;
        Swap(2, 0, 3, 0);
        Assert.NotNull(GameObject.Find("Perdiste"));
        Assert.Null(GameObject.Find("Ganaste"));
        Assert.Equal(new Vector3(1.2f, 1.2f, 1), Get<Transform>("OverWindow").localScale);
    }

    [Fact]
    public void CreamBlocksStayGoWithANeighbourAndAreNeverRefilled()
    {
        // Cell (0,1) is a cream block. Swapping it with (1,1) moves nothing and counts no move;
        // the line at (0..2, 0) sits above it, and after that line clears the cream block is gone.
        GameSystem system = Board((0, 0, 3), (1, 0, 3), (0, 1, 5));
        Swap(0, 1, 1, 1);
        Assert.IsType<CreamBlock>(system._boards[1, 0]);
        Assert.Equal("0", Get<Text>("Movimientos").text);
        Swap(2, 0, 3, 0);
        Play("wait 0.5");
        Assert.Null(Object.FindObjectOfType<CreamBlock>());
    }

    [Fact]
    public void AMissileHitsItsTargetOrGivesUpWhenTheTargetLeaves()
    {
        FieldInfo target = typeof(BlockDestroyerMissile).GetField("_target", BindingFlags.NonPublic | BindingFlags.Instance);
        // Runs twice: once the missile reaches its block, once the block is destroyed first and
        // the missile is gone within 0.02 seconds.
        foreach (bool leaves in new[] { false, true })
        {
            GameSystem system = Board((0, 0, 3), (1, 0, 3), (2, 1, 3));
            // Row 0 becomes 3,3,3 at x 0 to 2, and the test expects this swap to have launched a
            // missile.
            Swap(2, 0, 2, 1);
            BlockDestroyerMissile missile = Object.FindObjectOfType<BlockDestroyerMissile>();
            Blocks block = (Blocks)target.GetValue(missile);
            if (leaves) system.DestroyBlock(block);
            Play("wait 0.02");
            Assert.Equal(leaves, !missile);
            Play("wait 2");
            Assert.False(missile);
            Assert.False(block);
        }
    }

    [Fact]
    public void LabelsShowBlockCountsAndSecondsLeftThenTheirWindows()
    {
        // Builds the condition objects by hand, outside any level scene: two block types to clear,
        // 2 and 1 of them, and 1.75 seconds of time.
        GameObject goal = new GameObject("Goal", typeof(TextMesh));
        GameClearCondition_Blocks blocks = goal.AddComponent<GameClearCondition_Blocks>();
        blocks._types = new[] { new GameObject("A", typeof(SpriteRenderer)), new GameObject("B", typeof(SpriteRenderer)) };
        blocks._count = new[] { 2, 1 };
        GameMessage message = goal.AddComponent<GameMessage>();
        goal.AddComponent<GameOverCondition_Time>()._time = 1.75f;
        ClearConditionUI clear = new GameObject("Clear").AddComponent<ClearConditionUI>();
        clear.window = new GameObject("ClearWindow");
        OverConditionUI over = new GameObject("Over", typeof(Text)).AddComponent<OverConditionUI>();
        over._text = over.GetComponent<Text>();
        over.window = new GameObject("OverWindow");
        // One type 0 block is removed before Restart, so both labels read 1; after 0.5 seconds,
        // 1.25 seconds are left and the over text shows 1.
        message.RemoveBlock(0);
        clear.Restart();
        Play("wait 0.5");
        TextMesh[] labels = clear.transform.Cast<Transform>().Select(t => t.GetComponent<TextMesh>()).Where(t => t != null).ToArray();
        Assert.Equal(new[] { "1", "1" }, labels.Select(l => l.text));
        Assert.Equal("1", over._text.text);
        Assert.Equal(new Vector3(1, 1, 1), clear.window.transform.localScale);
        message.RemoveBlock(0);
        message.RemoveBlock(0);
        message.RemoveBlock(1);
        // Another 1.5 seconds bring the total to 2, past the 1.75 limit, and by then both counts
        // read 0, so both windows scale up to 1.2.
        Play("wait 1.5");
        Assert.Equal(new[] { "0", "0" }, labels.Select(l => l.text));
        Assert.Equal(new Vector3(1.2f, 1.2f, 1), clear.window.transform.localScale);
        Assert.Equal(new Vector3(1.2f, 1.2f, 1), over.window.transform.localScale);
    }

    [Fact]
    public void HitsHoverSoundsAndEffectsPlayOnceAndRemoveThemselves()
    {
        Room();
        // Hovering twice must sound only once.
        Play("hover Sonar", "hover Sonar");
        Assert.Equal(1, Count("Sonar sounds sonar"));
        Play("call Player MomOpenMiniGame 3");
        Object.FindObjectOfType<sGame>().PlayHit();
        Play("wait 0.5");
        Assert.Single(output.ToString().Split('\n'), l => l.StartsWith("Hit(Clone) sounds hit"));
        // By 1.1 seconds after PlayHit the hit object has removed itself.
        Play("wait 0.6");
        Assert.Null(GameObject.Find("Hit(Clone)"));
        Play("call Player MomOpenMiniGame 1");
        Get<Fichas>("Fichas").end.SetActive(true);
        Assert.NotNull(GameObject.Find("Effect"));
        Play("wait 1.1");
        Assert.Null(GameObject.Find("Effect"));
    }

    [Fact]
    public void NextShowsOnlyWhenAllThreeGamesOfTheSceneAreDone()
    {
        Room();
        PlayerPrefs.SetInt("fichasCuarto", 1);
        PlayerPrefs.SetInt("piezasCuarto", 1);
        // matchParque belongs to another scene, so it does not stand in for matchCuarto in scene
        // 1.
        PlayerPrefs.SetInt("matchParque", 1);
        Play("call Mom controlFinal");
        Assert.Null(GameObject.Find("Next"));
        PlayerPrefs.SetInt("matchCuarto", 1);
        Play("call Mom controlFinal");
        Assert.NotNull(GameObject.Find("Next"));
    }

    [Theory]
    [InlineData(0, "", "Cuarto")]
    [InlineData(0, "piezasCuarto", "Calle")]
    [InlineData(2, "fichasParque piezasParque matchParque", "Inicio")]
    [InlineData(2, "fichasParque piezasParque", "Parque")]
    [InlineData(1, "", "Cuarto")]
    public void NextLevelTakesItsRoutes(int level, string done, string scene)
    {
        // Each row gives the level passed to NextLevel, the progress keys set to 1 beforehand and
        // the scene that must be active afterwards.
        Room(3);
        foreach (string key in done.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)) PlayerPrefs.SetInt(key, 1);
        Play("call Fondo NextLevel " + level);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }
}
