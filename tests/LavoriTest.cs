// One test a job of shared/GAME.md, each typed as a player would.
using System.Linq;
using UnityEngine;
using Xunit;

public class LavoriTest
{
    [Fact]
    public void Cursori_fissano_eserciti_e_tabellone()
    {
        // Seed 1 fixes the random setup. The sliders act on the menu before Start, so their values
        // must carry into the board and armies built by the next scene.
        Gioco.Avvia(1, "slide QntRIC 2", "slide QntMBT 1", "slide DimZ 25");
        Assert.Equal(("Ricognitore : 2", "MBT : 1", "Z : 25"), (Program.Menu.TextR.text, Program.Menu.TextM.text, Program.Menu.TextZ.text));
        Gioco.Esegui("press Start");
        // Only Z was slid, so the first dimension keeps the 20 the test expects.
        Assert.Equal((20, 25), (VariabiliComuni.Map.Celle.GetLength(0), VariabiliComuni.Map.Celle.GetLength(1)));
        // Counts follow the order of TipiUnita: the two slid types give 2 and 1, while the type
        // left alone keeps 3.
        Assert.All(VariabiliComuni.IGiocanti, g => Assert.Equal(new[] { 2, 3, 1 }, VariabiliComuni.TipiUnita.Select(t => g.Unita.Count(u => u.tipo == t))));
    }

    [Fact]
    public void Nomi_dei_giocatori()
    {
        // The test expects everything after the side's word to be the name, spaces included.
        Gioco.Avvia(1, "name America Mario Rossi", "name Russia Ivan");
        Assert.Equal(new[] { "Mario Rossi", "Ivan" }, VariabiliComuni.IGiocanti.Select(g => g.nome));
    }

    [Fact]
    public void Start_apre_la_partita_ed_Exit_chiude()
    {
        Gioco.Avvia(1, "press Start");
        Assert.Equal(1, Application.loadedLevel);
        Gioco.Avvia(1, "press Exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Preparazione_schiera_gli_eserciti_nelle_loro_aree()
    {
        // Engine.Call prints a script's exception instead of throwing, and Esegui captures the
        // console. A failure during placement therefore shows up only as the word Exception in the
        // returned text.
        Assert.DoesNotContain("Exception", Gioco.Avvia(2, "press Start"));
        foreach (var g in VariabiliComuni.IGiocanti)
        {
            Assert.Equal(9, g.Unita.Count);
            // Each unit must stand on a cell of its own faction and be the only unit there.
            Assert.All(g.Unita, u => Assert.Equal((g.faz, u), (Gioco.Cella(u.PosCella).codFazione, Gioco.Cella(u.PosCella).UnitaSopra.Single())));
        }
    }

    [Fact]
    public void Click_seleziona_e_riclick_deseleziona()
    {
        Gioco.Avvia(3, "press Start");
        var u = Gioco.Io.Unita[0];
        Gioco.Click(u.PosCella);
        Assert.Same(u, VariabiliComuni.SelUnit);
        // The player's panel shows the selected unit's name, then life and moves as
        // current/maximum.
        Assert.Equal((u.name, $"Vita: {u.Vita}/{u.tipo.VitaStart}", $"Movimento: {u.Mov}/{u.tipo.PuntiMovMax}"),
            (VariabiliComuni.MiaN.text, VariabiliComuni.MiaV.text, VariabiliComuni.MiaM.text));
        // The cell at x 0 on the last row, taken as a cell away from the unit. The first click on
        // it must not throw and leaves its material named "0*"; a second click on the same cell
        // clears the selection and the panel.
        var vuota = new IntVector2(0, VariabiliComuni.MapSize.z - 1);
        Assert.DoesNotContain("Exception", Gioco.Click(vuota));
        Assert.Equal("0*", Gioco.Materiale(vuota));
        Gioco.Click(vuota);
        Assert.Null(VariabiliComuni.SelUnit);
        Assert.Equal("", VariabiliComuni.MiaN.text);
        Gioco.Click(Gioco.Io.Unita[1].PosCella);
        // A right click is the other way to drop a selection.
        Gioco.Esegui("rclick");
        Assert.Null(VariabiliComuni.SelUnit);
        Assert.Equal("", VariabiliComuni.MiaN.text);
    }

    [Fact]
    public void Mossa_spende_il_costo_e_conquista_la_cella()
    {
        Gioco.Avvia(4, "press Start");
        // Fronte gives the first unit of the player on turn with an empty neighbour not of its
        // faction, so the move also captures a cell.
        var (u, meta) = Gioco.Fronte();
        var mov = u.Mov;
        Gioco.Click(u.PosCella);
        Gioco.Click(meta);
        Assert.Equal(meta, u.PosCella);
        // Moves drop by the target cell's cost: with 5 points and a cost of 2, 3 remain.
        Assert.Equal(mov - Gioco.Cella(meta).CostoMov, u.Mov);
        Assert.Equal(Gioco.Io.faz, Gioco.Cella(meta).codFazione);
        Assert.Same(u, Gioco.Cella(meta).UnitaSopra.Single());
    }

    [Fact]
    public void Attacco_danneggia_e_subisce_il_contrattacco()
    {
        // Scontro sets the enemy beside the attacker with Poni, so the attacker still has all its
        // moves.
        var (u, nemico) = Gioco.Scontro();
        Gioco.Click(u.PosCella);
        // Worked out before the click, from the defence of the enemy's cell: a maximum damage of
        // 10 on a cell of defence 2 takes 5 life.
        var danno = u.tipo.DannoMax / Gioco.Cella(nemico.PosCella).DefLev;
        var uscita = Gioco.Click(nemico.PosCella);
        Assert.Equal(nemico.tipo.VitaStart - danno, nemico.Vita);
        Assert.True(u.Vita < u.tipo.VitaStart);
        // The attack costs one movement point, whatever the target cell's cost.
        Assert.Equal(u.tipo.PuntiMovMax - 1, u.Mov);
        Assert.Equal((nemico.tipo.nome, $"Vita: {nemico.Vita}/{nemico.tipo.VitaStart}"), (VariabiliComuni.SuaN.text, VariabiliComuni.SuaV.text));
        // The damage must also appear as a TextMesh among the active objects.
        Assert.Contains(Engine.Objects, o => o.GetComponent<TextMesh>()?.text == danno.ToString());
        Assert.Contains("Danno a me", uscita);
    }

    // The player on turn destroys the last enemy unit, left with one life point next to its MBT.
    static Giocatore Vinci()
    {
        var (mio, ultimo) = Gioco.Scontro();
        // Leaving only the target on the other side makes this attack the last one needed, and one
        // life point lets the MBT's hit destroy it.
        Gioco.Lui.Unita.RemoveAll(n => n != ultimo);
        ultimo.Vita = 1;
        // Read before the attack, since Io follows the turn index, which the win may change.
        var vincitore = Gioco.Io;
        Gioco.Click(mio.PosCella);
        Gioco.Click(ultimo.PosCella);
        return vincitore;
    }

    [Fact]
    public void Vittoria_quando_un_lato_resta_senza_unita()
    {
        var vincitore = Vinci();
        // Level 2 is the end screen, whose text names the winner.
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(vincitore.nome + " VINCE LA PARTITA", Program.Fine.VittoriaT.text);
    }

    [Fact]
    public void Fine_turno_passa_al_prossimo_e_ripristina()
    {
        Gioco.Avvia(7, "press Start");
        var primo = VariabiliComuni.turno;
        var prossimo = Gioco.Lui;
        // With the next side's moves emptied, the test can see them refilled to the maximum when
        // its turn begins. Its units must also all be shown.
        prossimo.Unita.ForEach(n => n.Mov = 0);
        // A unit is selected first, so the test can check that ending the turn clears both the
        // selected unit and the selected cell.
        Gioco.Click(Gioco.Io.Unita[0].PosCella);
        Gioco.Esegui("press EndTurn");
        Assert.Equal(1 - primo, VariabiliComuni.turno);
        Assert.All(prossimo.Unita, n => Assert.Equal((n.tipo.PuntiMovMax, true), (n.Mov, n.gameObject.activeSelf)));
        Assert.Null(VariabiliComuni.SelUnit);
        Assert.Null(VariabiliComuni.CelSel);
        // F4 ends the turn too, handing it back.
        Gioco.Esegui("key F4");
        Assert.Equal(primo, VariabiliComuni.turno);
    }

    [Fact]
    public void Nebbia_e_colori_secondo_la_vista_del_giocatore()
    {
        Gioco.Avvia(8, "press Start");
        var celle = VariabiliComuni.Map.Celle.Cast<HexScript>().ToList();
        foreach (var u in Gioco.Io.Unita)
            Assert.All(Gioco.Vicini(u.PosCella).Append(u.PosCella), p => Assert.Equal(Gioco.Cella(p).codFazione + ".", Gioco.Materiale(p)));
        Assert.Contains(celle, c => Gioco.Materiale(c.Pos).EndsWith("~"));
        Assert.All(celle, c => Assert.StartsWith(c.codFazione.ToString(), Gioco.Materiale(c.Pos)));
        // An enemy unit is shown exactly when its cell's material ends in ".", and with seed 8 at
        // least one is hidden.
        Assert.All(Gioco.Lui.Unita, n => Assert.Equal(Gioco.Materiale(n.PosCella).EndsWith("."), n.gameObject.activeSelf));
        Assert.Contains(Gioco.Lui.Unita, n => !n.gameObject.activeSelf);
        // Units are coloured with their cell's faction and the "." ending, whoever owns them.
        Assert.All(VariabiliComuni.IGiocanti.SelectMany(g => g.Unita), n => Assert.Equal(Gioco.Cella(n.PosCella).codFazione + ".", n.GetComponent<Renderer>().material.name));
    }

    [Fact]
    public void Telecamera_frecce_F3_e_rotella()
    {
        Gioco.Avvia(9, "press Start");
        var cam = Camera.main;
        var p = cam.transform.position;
        Gioco.Esegui("key UpArrow", "key RightArrow", "scroll 1");
        // One arrow step moves the camera one unit on X and on Z. One scroll step takes the field
        // of view from the stub's 60 to 58.
        Assert.Equal((p.x + 1, p.z + 1, 58f), (cam.transform.position.x, cam.transform.position.z, cam.fieldOfView));
        Gioco.Esegui("key F3", "scroll 1");
        // After F3 the camera is orthographic, and a scroll step takes its size from the stub's 5
        // to 4.
        Assert.Equal((true, 4f), (cam.orthographic, cam.orthographicSize));
    }

    [Fact]
    public void Tocco_seleziona_pizzico_zooma_trascinamento_scorre()
    {
        Gioco.Avvia(10, "press Start", "key F3");
        var u = Gioco.Io.Unita[0];
        Gioco.Esegui($"tap {u.PosCella.x} {u.PosCella.z}");
        Assert.Equal(u.name, VariabiliComuni.MiaN.text);
        var cam = Camera.main;
        Gioco.Esegui("pinch -30");
        // From the size 5 left by F3, a pinch of -30 must end at 15, and a pinch of 4 then at 11.
        Assert.Equal(15, cam.orthographicSize);
        Gioco.Esegui("pinch 4");
        Assert.Equal(11, cam.orthographicSize);
        var p = cam.transform.position;
        Gioco.Esegui("drag 10 5");
        // A drag of (10, 5) moves the camera back by a fifth, 2 on X and 1 on Z. The positions are
        // compared to three decimals because of float rounding.
        Assert.Equal(p.x - 2, cam.transform.position.x, 3);
        Assert.Equal(p.z - 1, cam.transform.position.z, 3);
    }

    [Fact]
    public void Restart_rifa_il_tabellone_con_le_stesse_impostazioni()
    {
        Gioco.Avvia(11, "slide QntRIC 1", "slide DimX 30", "press Start");
        var mappa = VariabiliComuni.Map;
        Gioco.Esegui("press Restart");
        // Unity's == is used here because a destroyed object compares equal to null. Assert.Null
        // checks the reference alone and would not see this.
        Assert.True(mappa == null);
        Assert.NotNull(VariabiliComuni.Map);
        // The slid DimX and QntRIC survive the restart, giving 30 columns and 7 units a side.
        Assert.Equal(30, VariabiliComuni.Map.Celle.GetLength(0));
        Assert.All(VariabiliComuni.IGiocanti, g => Assert.Equal(7, g.Unita.Count));
    }

    [Fact]
    public void Schermata_finale_torna_al_menu_e_si_rigioca()
    {
        Vinci();
        // RestartAll returns to the menu scene, level 0, from which Start builds a new match with
        // armies of 9.
        Gioco.Esegui("press RestartAll");
        Assert.Equal(0, Application.loadedLevel);
        Gioco.Esegui("press Start");
        Assert.Equal(1, Application.loadedLevel);
        Assert.All(VariabiliComuni.IGiocanti, g => Assert.Equal(9, g.Unita.Count));
    }
}
