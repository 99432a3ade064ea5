// Drives the game as a player does: the example's scenes and typed commands, the scripts joined as the program joins them.
using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Console output and the game's state are shared by every test, so the assembly attribute above
/// runs the tests one at a time.
/// </summary>
static class Gioco
{
    /// <summary>Launches at the menu with a fixed seed, then types the commands; returns what was printed.</summary>
    public static string Avvia(int seme, params string[] comandi)
    {
        // Seeding before launch gives the same board and armies for a given seed, which the tests'
        // expected positions and fights rely on.
        UnityEngine.Random.InitState(seme);
        return Esegui(comandi, Program.Avvia);
    }

    public static string Esegui(params string[] comandi) => Esegui(comandi, null);

    static string Esegui(string[] comandi, Action prima)
    {
        var console = Console.Out;
        var testo = new StringWriter();
        Console.SetOut(testo);
        // The console is restored even when a command throws, so later tests never write into this
        // buffer.
        try
        {
            prima?.Invoke();
            foreach (var c in comandi) Program.Esegui(c);
        }
        finally { Console.SetOut(console); }
        return testo.ToString();
    }

    public static string Click(IntVector2 p) => Esegui($"click {p.x} {p.z}");
    public static Giocatore Io => VariabiliComuni.IGiocanti[VariabiliComuni.turno];
    /// <summary>
    /// With two players, turno is 0 or 1, and 1 - turno is the other side.
    /// </summary>
    public static Giocatore Lui => VariabiliComuni.IGiocanti[1 - VariabiliComuni.turno];
    public static HexScript Cella(IntVector2 p) => VariabiliComuni.Map.Celle[p.x, p.z];
    public static string Materiale(IntVector2 p) => Cella(p).GetComponent<UnityEngine.Renderer>().material.name;

    /// <summary>The six neighbours from NE clockwise, (-1,-1) where the board ends.</summary>
    public static IntVector2[] Sei(IntVector2 p)
    {
        var h = Cella(p);
        return new[] { h.VicinoNE(), h.VicinoE(), h.VicinoSE(), h.VicinoSO(), h.VicinoO(), h.VicinoNO() };
    }

    public static IntVector2[] Vicini(IntVector2 p) => Sei(p).Where(v => v.x != -1).ToArray();

    /// <summary>A unit of the player on turn with an empty neighbour of another side: where it can move or meet an enemy.</summary>
    public static (UnitScript unita, IntVector2 meta) Fronte(string tipo = null) =>
        (from u in Io.Unita where tipo == null || u.tipo.nome == tipo
         from v in Vicini(u.PosCella) where Cella(v).UnitaSopra.Count == 0 && Cella(v).codFazione != Io.faz
         select (u, v)).First();

    /// <summary>A match where an MBT of the player on turn faces an enemy MBT set on its empty neighbour.</summary>
    public static (UnitScript mio, UnitScript nemico) Scontro()
    {
        Avvia(5, "press Start");
        var (mio, meta) = Fronte("MBT");
        var nemico = Lui.Unita.First(n => n.tipo.nome == "MBT");
        Poni(nemico, meta);
        return (mio, nemico);
    }

    /// <summary>Sets a unit on a cell, as a scenario's starting position, without spending its moves.</summary>
    public static void Poni(UnitScript u, IntVector2 p)
    {
        var mov = u.Mov;
        // Mov is raised so Muovi does not refuse the cell for its cost, then restored so the unit
        // keeps its moves for the test.
        u.Mov = 99;
        u.Muovi(p);
        u.Mov = mov;
    }
}
