// The host's part, in place of Unity's player: builds the three scenes in code as the scene files
// would hold them (art is a blank placeholder), turns typed commands into input and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Set by Costruisci as each scene is built; after a scene load the fields of the other scenes
    /// still point at objects the engine has marked destroyed.
    /// </summary>
    public static StartButton Menu;
    public static GameManager Partita;
    public static FinalScript Fine;
    /// <summary>
    /// Keyed by the names that commands type; Costruisci empties and refills all three at each
    /// scene build, so only the current scene's controls answer, and an unknown name throws
    /// KeyNotFoundException, which Esegui prints.
    /// </summary>
    static readonly Dictionary<string, Action> bottoni = new Dictionary<string, Action>();
    static readonly Dictionary<string, (Slider cursore, Action cambia)> cursori = new Dictionary<string, (Slider, Action)>();
    static readonly Dictionary<string, (InputField campo, Action<Text> fine)> campi = new Dictionary<string, (InputField, Action<Text>)>();

    /// <summary>
    /// Runs until Application.Quit sets Engine.quit or standard input ends and ReadLine gives null.
    /// </summary>
    public static void Main()
    {
        Avvia();
        string riga;
        while (!Engine.quit && (riga = Console.ReadLine()) != null) Esegui(riga);
    }

    /// <summary>Loads scene 0, the menu, as the player does at launch.</summary>
    public static void Avvia()
    {
        // LoadLevel only queues the load, and the scene is built at the end of Engine.Frame, so
        // BuildScene must be set before Esegui("") runs that frame.
        Engine.BuildScene = Costruisci;
        // Resetting the flag lets Avvia start again after an earlier quit.
        Engine.quit = false;
        Application.LoadLevel(0);
        Esegui("");
    }

    /// <summary>One typed command, then frames until nothing waits to start and no scene load is pending.</summary>
    public static void Esegui(string riga)
    {
        // A count of 3 keeps the rest of the line whole, so "name America Red Army" gives the
        // parts "name", "America" and "Red Army".
        var p = riga.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // An empty or all-blank line gives null here and only advances frames.
            switch (p.FirstOrDefault())
            {
                case null: break;
                // Returns before the frame loop, so looking never moves time or consumes input.
                case "look": Guarda(); return;
                case "slide":
                    // The value is clamped and rounded by the slider before the handler runs, so
                    // "slide DimX 55" on the 20 to 40 slider hands the handler 40.
                    var (cursore, cambia) = cursori[p[1]];
                    cursore.value = Numero(p[2]);
                    cambia();
                    break;
                case "name":
                    var (campo, fine) = campi[p[1]];
                    // "name America" with no text clears the name.
                    campo.textComponent.text = p.Length > 2 ? p[2] : "";
                    fine(campo.textComponent);
                    break;
                case "press": bottoni[p[1]](); break;
                // Parsing is case-sensitive; an unknown key name throws, is printed, and the
                // frames below still run.
                case "key": Input.keys.Add(Enum.Parse<KeyCode>(p[1])); break;
                case "scroll": Input.scrollWheel = Numero(p[1]); break;
                case "click": Input.mouseButtons.Add(0); Input.mousePosition = Cella(p); break;
                // No position is set: Input.Clear leaves mousePosition alone, so the last click's
                // point stays.
                case "rclick": Input.mouseButtons.Add(1); break;
                // A tap and a drag are whole gestures, a frame each: the finger goes down (a drag's off the board), moves, lifts.
                case "tap": Gesto(Cella(p), new Vector2(0, 0)); break;
                case "drag": Gesto(new Vector2(-1000, -1000), new Vector2(Numero(p[1]), Numero(p[2]))); break;
                case "pinch":
                    // Each finger moves outward by half the amount: "pinch 20" puts them at -60
                    // and 60 with deltas -10 and 10, so they were 100 apart and are now 120; a
                    // negative amount moves them together.
                    var d = Numero(p[1]) / 2;
                    Input.touches = new[] {
                        new Touch { phase = TouchPhase.Moved, position = new Vector2(-50 - d, 0), deltaPosition = new Vector2(-d, 0), fingerId = 0 },
                        new Touch { phase = TouchPhase.Moved, position = new Vector2(50 + d, 0), deltaPosition = new Vector2(d, 0), fingerId = 1 } };
                    break;
                default: Console.WriteLine("unknown command: " + riga); break;
            }
        }
        catch (Exception e) { Console.WriteLine(e); }
        // At least one frame runs; the command's input lasts only that first frame, and further
        // frames run while a scene load or a Start is pending, so a new scene is started before
        // the next command.
        do Engine.Frame(); while (Engine.Waiting);
    }

    /// <summary>
    /// InvariantCulture makes "2.5" parse the same on every machine; bad text throws
    /// FormatException, which Esegui prints.
    /// </summary>
    static float Numero(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // The screen point over the hex of cell X,Z: the stand-in's camera looks straight down.
    static Vector2 Cella(string[] p)
    {
        // The cell is indexed X first, then Z; an index out of range throws, and Esegui prints it.
        var pos = VariabiliComuni.Map.Celle[int.Parse(p[1]), int.Parse(p[2])].transform.position;
        return new Vector2(pos.x, pos.z);
    }

    /// <summary>
    /// Began and Moved each get their own frame here, while Ended is left for the frame Esegui runs
    /// next, at the start point; a zero delta skips Moved, so a tap takes two frames and a drag
    /// three.
    /// </summary>
    static void Gesto(Vector2 da, Vector2 delta)
    {
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = da } };
        Engine.Frame();
        if (delta.magnitude > 0)
        {
            Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(da.x + delta.x, da.y + delta.y), deltaPosition = delta } };
            Engine.Frame();
        }
        Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = da } };
    }

    static void Guarda()
    {
        Console.WriteLine("scene " + Application.loadedLevel);
        var c = Camera.main;
        if (c != null)
            Console.WriteLine($"camera {c.transform.position} orthographic {c.orthographic} size {c.orthographicSize} field of view {c.fieldOfView}");
        // The grid prints only once a map with cells exists.
        if (VariabiliComuni.Map != null && VariabiliComuni.Map.Celle != null)
        {
            // Column numbers are padded to four characters, the width Esagono gives each cell.
            Console.WriteLine("     " + string.Concat(Enumerable.Range(0, VariabiliComuni.MapSize.x).Select(x => x.ToString().PadRight(4))));
            // Rows run from the highest Z down; odd rows get two more spaces, so neighbouring rows
            // sit half a cell apart.
            for (int z = VariabiliComuni.MapSize.z - 1; z >= 0; z--)
                Console.WriteLine(z.ToString().PadLeft(3) + (z % 2 == 0 ? "  " : "    ")
                    + string.Concat(Enumerable.Range(0, VariabiliComuni.MapSize.x).Select(x => Esagono(VariabiliComuni.Map.Celle[x, z]))));
        }
        // A Text wins over a TextMesh on the same object.
        foreach (var o in Engine.Objects)
        {
            var testo = o.GetComponent<Text>()?.text ?? o.GetComponent<TextMesh>()?.text;
            if (testo != null) Console.WriteLine(o.name + ": " + testo);
        }
    }

    // The hex's material (side 0/1/2; . seen, ~ in fog, * selected) and the letter of the unit seen on it.
    static string Esagono(HexScript hex)
    {
        // Only the first unit on the hex counts, and only while its object is active, so a hidden
        // unit shows as a blank.
        var unita = hex.UnitaSopra.Count > 0 && hex.UnitaSopra[0].gameObject.activeSelf ? hex.UnitaSopra[0] : null;
        // Player 0's units show an upper-case initial and the others lower case, so a
        // "Ricognitore" of player 1 shows "r".
        var lettera = unita == null ? " " : unita.miogioc == 0 ? unita.tipo.nome.Substring(0, 1) : unita.tipo.nome.Substring(0, 1).ToLower();
        return (hex.GetComponent<Renderer>().material.name + lettera).PadRight(4);
    }

    static T Nuovo<T>(string nome) where T : Component, new() => new GameObject(nome).AddComponent<T>();

    /// <summary>
    /// Inactive, the template stays out of Engine.Objects, so it gets no Start or Update and is
    /// never printed; its bounds give a footprint of 1 by 1 on X and Z.
    /// </summary>
    static GameObject Prefab(string nome)
    {
        var prefab = new GameObject(nome);
        prefab.SetActive(false);
        prefab.AddComponent<MeshRenderer>().bounds = new Bounds(new Vector3(0, 0, 0), new Vector3(1, 0, 1));
        return prefab;
    }

    /// <summary>
    /// Range and rounding are set before the value, because the setter clamps to the current range:
    /// set first, 20 would clamp to the default maximum of 1.
    /// </summary>
    static Slider Cursore(string nome, float min, float max, float valore, Action cambia)
    {
        var cursore = Nuovo<Slider>(nome);
        cursore.minValue = min;
        cursore.maxValue = max;
        cursore.wholeNumbers = true;
        cursore.value = valore;
        cursori[nome] = (cursore, cambia);
        return cursore;
    }

    static InputField Campo(string nome, Action<Text> fine)
    {
        var campo = Nuovo<InputField>(nome);
        // The Text goes on the field's own object and is what the "name" command writes and hands
        // to the handler.
        campo.textComponent = campo.gameObject.AddComponent<Text>();
        campi[nome] = (campo, fine);
        return campo;
    }

    static UnitType Tipo(string nome, int mov, int vita, int danno, int visione) => new UnitType
    {
        nome = nome, PuntiMovMax = mov, VitaStart = vita, DannoMax = danno, Visione = visione,
        prefab = Prefab(nome), img = new Sprite()
    };

    static void Costruisci(int scena)
    {
        // Clearing first drops the previous scene's controls.
        bottoni.Clear();
        cursori.Clear();
        campi.Clear();
        if (scena == 0)
        {
            var m = Menu = Nuovo<StartButton>("Menu");
            m.America = Campo("America", m.ModificaNomeAmericani);
            m.Russia = Campo("Russia", m.ModificaNomeRussi);
            (m.TextX, m.TextZ, m.TextR, m.TextL, m.TextM) = (Nuovo<Text>("TextX"), Nuovo<Text>("TextZ"), Nuovo<Text>("TextR"), Nuovo<Text>("TextL"), Nuovo<Text>("TextM"));
            m.DimX = Cursore("DimX", 20, 40, 20, m.ModificaDimX);
            m.DimZ = Cursore("DimZ", 20, 40, 20, m.ModificaDimZ);
            m.QntRIC = Cursore("QntRIC", 1, 5, 3, m.ModificaRIC);
            m.QntLEG = Cursore("QntLEG", 1, 5, 3, m.ModificaLEG);
            m.QntMBT = Cursore("QntMBT", 1, 5, 3, m.ModificaMBT);
            bottoni["Start"] = m.CambiaScena;
            bottoni["Exit"] = m.Exit;
        }
        else if (scena == 1)
        {
            var camera = Nuovo<Camera>("Main Camera");
            camera.transform.position = new Vector3(10, 15, 5);
            camera.gameObject.AddComponent<OnTouchDown>();
            Nuovo<EventSystem>("EventSystem");
            string[] terreni = { "Pianura", "Colline", "Foresta" };
            var mappa = new GameObject("Mappa");
            mappa.SetActive(false);
            // The arrays are matched by index: "Pianura" costs 1 to cross and defends at 1,
            // "Foresta" costs 3 and defends at 3.
            mappa.AddComponent<MapScript>().TerrX = new TerrainHex
            {
                HexGO = terreni.Select(t =>
                {
                    var hex = Prefab(t);
                    hex.AddComponent<HexScript>().UnitaSopra = new List<UnitScript>();
                    // The collider lets Physics.Raycast find the hex under a click, which then
                    // receives OnMouseDown.
                    hex.AddComponent<Collider>();
                    return hex;
                }).ToArray(),
                TerStr = terreni, costoMov = new[] { 1, 2, 3 }, DefLev = new[] { 1, 2, 3 }
            };
            var gm = Partita = Nuovo<GameManager>("GameManager");
            (gm.ngiocanti, gm.nfaz, gm.Pref_mappa, gm.Visio, gm.sensiCamera) = (2, 2, mappa, camera, 1);
            gm.UMat = new UnitMaterial
            {
                MaterialVector = Enumerable.Range(0, 9).Select(i => new Material { name = i / 3 + ".~*".Substring(i % 3, 1) }).ToArray(),
                NomeFazioni = new[] { "Neutrali", "Americani", "Russi" }
            };
            // Arguments are movement, starting life, maximum damage and vision.
            gm.UnitTipi = new[] { Tipo("Ricognitore", 5, 8, 4, 4), Tipo("Carro Leggero", 4, 12, 6, 3), Tipo("MBT", 3, 20, 10, 2) };
            (gm.PanImg, gm.TankCard, gm.Miopanel, gm.Suopanel) = (new GameObject("PanImg"), new GameObject("TankCard"), new GameObject("Miopanel"), new GameObject("Suopanel"));
            (gm.miaN, gm.miaV, gm.miaM) = (Nuovo<Text>("miaN"), Nuovo<Text>("miaV"), Nuovo<Text>("miaM"));
            (gm.suaN, gm.suaV, gm.suaM) = (Nuovo<Text>("suaN"), Nuovo<Text>("suaV"), Nuovo<Text>("suaM"));
            bottoni["EndTurn"] = Nuovo<ButtonScript>("Fine turno").Onclick;
            bottoni["Restart"] = gm.Restart;
        }
        else
        {
            // Any scene index other than 0 or 1 builds this final scene.
            var fine = Fine = Nuovo<FinalScript>("Fine");
            fine.VittoriaT = Nuovo<Text>("VittoriaT");
            bottoni["RestartAll"] = fine.RestartAll;
        }
    }
}
