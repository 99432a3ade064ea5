// The rules that the jobs rest on, related cases grouped.
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class RegoleTest
{
    [Fact]
    public void Preparazione_arriva_sempre_al_tabellone_anche_con_aree_sovrapposte_e_piccoli_eserciti()
    {
        var uscita = "";
        // Run on another thread and waited for at most 30 seconds, so a placement that never ends
        // fails the test instead of hanging the run. The ten seeds from 85 give varied layouts.
        var finita = Task.Run(() =>
        {
            foreach (var seme in Enumerable.Range(85, 10))
            {
                uscita += Gioco.Avvia(seme, "press Start");
                Assert.All(VariabiliComuni.IGiocanti, g => Assert.Equal(9, g.Unita.Count));
            }
            // Seed 0 with all three counts set to 2 gives armies of 6.
            uscita += Gioco.Avvia(0, "slide QntRIC 2", "slide QntLEG 2", "slide QntMBT 2", "press Start");
            Assert.All(VariabiliComuni.IGiocanti, g => Assert.Equal(6, g.Unita.Count));
        }).Wait(TimeSpan.FromSeconds(30));
        Assert.True(finita, "la preparazione non finisce");
        // The combined output must contain EhiehiEhi at least once and no printed exception.
        Assert.Contains("EhiehiEhi", uscita);
        Assert.DoesNotContain("Exception", uscita);
    }

    [Fact]
    public void Sei_vicini_ai_bordi_e_sulle_righe_pari_e_dispari()
    {
        Gioco.Avvia(1, "press Start");
        IntVector2[] Vicini(int x, int z) => Gioco.Sei(new IntVector2(x, z));
        IntVector2 V(int x, int z) => new IntVector2(x, z);
        var fuori = V(-1, -1);
        // Neighbours run clockwise from NE. On row 4 the diagonals of x 5 lie at x 4 and 5, while
        // on row 3 they lie at 5 and 6, so the diagonal columns shift with the row's parity.
        Assert.Equal(new[] { V(5, 5), V(6, 4), V(5, 3), V(4, 3), V(4, 4), V(4, 5) }, Vicini(5, 4));
        Assert.Equal(new[] { V(6, 4), V(6, 3), V(6, 2), V(5, 2), V(4, 3), V(5, 4) }, Vicini(5, 3));
        // At (0,0) only NE and E lie on the board, and at (19,19), the far corner of the 20 by 20
        // board, only SO and O.
        Assert.Equal(new[] { V(0, 1), V(1, 0), fuori, fuori, fuori, fuori }, Vicini(0, 0));
        Assert.Equal(new[] { fuori, fuori, fuori, V(19, 18), V(18, 19), fuori }, Vicini(19, 19));
    }

    [Fact]
    public void Raggio_dell_area_cresce_ogni_sei_unita()
    {
        Gioco.Avvia(1, "press Start");
        // The radius is 1 for 1 to 6 units, 2 for 7 to 12 and 3 from 13, one more for every six
        // units.
        Assert.Equal(new[] { 1, 1, 2, 2, 3 }, new[] { 1, 6, 7, 12, 13 }.Select(VariabiliComuni.Map.RaggioArea));
    }

    [Fact]
    public void Combattimento_divide_per_la_difesa_della_cella_e_il_contrattacco_distrugge()
    {
        var (u, nemico) = Gioco.Scontro();
        var meta = nemico.PosCella;
        (Gioco.Cella(meta).DefLev, Gioco.Cella(u.PosCella).DefLev) = (2, 3);
        u.Combattimento(nemico);
        // An MBT with 20 life takes 10 / 2 = 5.
        Assert.Equal(20 - 10 / 2, nemico.Vita);
        // The counterattack hits for 10, scaled by the defender's remaining 15 of 20 life and
        // divided by the attacker's defence of 3. That gives 2.5, cut to 2, leaving 18.
        Assert.Equal(20 - (int)(10 * 15 / 20.0 / 3), u.Vita);

        var ric = Gioco.Io.Unita.First(n => n.tipo.nome == "Ricognitore");
        Gioco.Poni(ric, Gioco.Vicini(meta).First(v => Gioco.Cella(v).UnitaSopra.Count == 0));
        (ric.Vita, Gioco.Cella(ric.PosCella).DefLev) = (1, 1);
        ric.Combattimento(nemico);
        Assert.Equal(15, nemico.Vita);
        Assert.DoesNotContain(ric, Gioco.Io.Unita);
        Assert.Empty(Gioco.Cella(ric.PosCella).UnitaSopra);
        // Destroy only queues the object until the end of a frame, so an empty command lets a
        // frame pass before the unit compares equal to null.
        Gioco.Esegui("");
        Assert.True(ric == null);
    }

    [Fact]
    public void Foresta_cura_un_quarto_della_vita_senza_superarla()
    {
        Gioco.Avvia(7, "press Start");
        var (ferito, quasi, fuori) = (Gioco.Lui.Unita[0], Gioco.Lui.Unita[1], Gioco.Lui.Unita[2]);
        (Gioco.Cella(ferito.PosCella).CodTerreno, Gioco.Cella(quasi.PosCella).CodTerreno, Gioco.Cella(fuori.PosCella).CodTerreno) = (2, 2, 0);
        (ferito.Vita, quasi.Vita, fuori.Vita) = (1, quasi.tipo.VitaStart - 1, 1);
        // Healing falls on the side whose turn begins, here the other player's units.
        Gioco.Esegui("press EndTurn");
        // A quarter of the start life is added and capped at the maximum. From 1 with a start life
        // of 20 that gives 6, while a unit one short of full only reaches full.
        Assert.Equal((1 + ferito.tipo.VitaStart / 4, quasi.tipo.VitaStart, 1), (ferito.Vita, quasi.Vita, fuori.Vita));
    }

    [Fact]
    public void Mossa_senza_punti_sufficienti_annulla_la_selezione()
    {
        Gioco.Avvia(4, "press Start");
        var (u, meta) = Gioco.Fronte();
        var da = u.PosCella;
        // With moves one point short of the target cell's cost, the move is refused with a
        // message. The unit stays put, the cell keeps its faction and the selection is dropped.
        u.Mov = Gioco.Cella(meta).CostoMov - 1;
        Gioco.Click(u.PosCella);
        var uscita = Gioco.Click(meta);
        Assert.Contains("Punti mov insufficienti!!", uscita);
        Assert.DoesNotContain("Exception", uscita);
        Assert.Equal(da, u.PosCella);
        Assert.NotEqual(Gioco.Io.faz, Gioco.Cella(meta).codFazione);
        Assert.Null(VariabiliComuni.SelUnit);
    }
}
