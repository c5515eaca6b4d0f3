/*
 * Checks game rules on the live scene: line scoring, whether offered pieces fit as shown or only
 * when turned, rotation limits, restoring saved pieces, the closure of every figure's rotation
 * chain, and culture-independent reading of figure data. xUnit builds a new instance for each
 * test, so every test starts after "play" and "classic" have run.
 */
using System.Collections.Generic;
using System.Globalization;
using Enums;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests : GameTest
{
    public RuleTests()
    {
        Run("play");
        Run("classic");
    }

    [Fact]
    public void RowThenColumnScoreWithGrowingCombo()
    {
        FillBut((0, 0));
        // With only (0,0) left empty, this leaves row 0 and column 0 full apart from that cell, so
        // a dot there completes both at once.
        for (int y = 1; y < 14; y++) for (int x = 1; x < 10; x++) { Cell(x, y).isBusy = false; Cell(x, y).ChangeColor(ColorNode.NONE); }
        Offer(FigureForm.DOT, FigureForm.DOT, FigureForm.DOT);

        // The row scores 10 cells at 1, the column 14 cells at 3, the shared cell in both.
        Assert.Contains("popup: +52", Run("put L 0 0"));
        Assert.Equal(53, StaticUserData.score);
    }

    [Fact]
    public void FitsAsShownOrOnlyTurnedOrNotAtAll()
    {
        Generator gen = scene.generator;
        // Only the vertical run x=0, y=4..7 stays open, which a vertical four-line fills exactly.
        FillBut((0, 4), (0, 5), (0, 6), (0, 7));
        Offer(FigureForm.LINE_4_VERTICAL, FigureForm.NONE, FigureForm.NONE);
        Assert.False(gen.VerifyIdentityToGameOver());

        // Neither piece fits as shown, but the horizontal line turned vertical fits, so only the
        // identity check reports game over.
        Offer(FigureForm.LINE_4_HORISONTAL, FigureForm.CUBE_2x2, FigureForm.NONE);
        Assert.True(gen.VerifyIdentityToGameOver());
        Assert.False(gen.VerifyRotateToGameOver());

        Offer(FigureForm.ANGLE_3_TOP, FigureForm.CUBE_2x2, FigureForm.DOT);
        // With no cell left open, nothing fits either as shown or turned.
        FillBut();
        Assert.True(gen.VerifyIdentityToGameOver());
        Assert.True(gen.VerifyRotateToGameOver());
    }

    [Fact]
    public void RotateAtUnlimitedKeepsItAndAtZeroOpensTheStore()
    {
        // A value of -1 counts as unlimited rotations.
        StaticUserData.rotation = -1;
        Offer(FigureForm.T_TOP, FigureForm.NONE, FigureForm.NONE);
        Assert.Contains("rotations: unlimited", Run("rotate"));
        Assert.Equal(FigureForm.T_RIGHT, scene.groups[0].current);

        StaticUserData.rotation = 0;
        Assert.Contains("panels: Play, Store", Run("rotate"));
        Assert.Equal(FigureForm.T_RIGHT, scene.groups[0].current);
        Assert.False(scene.core.Store_panel.listGhostElements[0].activeSelf);
    }

    [Fact]
    public void SavedPiecesComeBackAndAllUsedDealsAFreshSet()
    {
        Generator gen = scene.generator;
        gen.ClearAllFigure();
        // Reset so that the count reflects only what this call places.
        gen.count_figure_candidate = 0;
        // A 0 leaves its group empty and uncounted, so two pieces come back.
        gen.GenerateReservFigure("0^17^22");
        Assert.Equal(2, gen.count_figure_candidate);
        Assert.Empty(gen.figure_group_left.listPosFigureElements);
        Assert.Equal(new[] { FigureForm.DOT, FigureForm.X }, new[] { gen.figure_group_bottom.current, gen.figure_group_right.current });

        gen.ClearAllFigure();
        gen.GenerateReservFigure("0^0^0");
        Assert.Equal(3, gen.count_figure_candidate);
        Assert.DoesNotContain(FigureForm.NONE, new[] { gen.figure_group_left.current, gen.figure_group_bottom.current, gen.figure_group_right.current });
    }

    [Fact]
    public void EveryFigureChainClosesWithEqualCellCounts()
    {
        Dictionary<FigureForm, FigureVariantStruct> figures = scene.generator.mapFigures;
        Assert.Equal(54, figures.Count);
        foreach (KeyValuePair<FigureForm, FigureVariantStruct> f in figures)
        {
            Assert.Contains(f.Value.listFP, p => p.x == 0 && p.y == 0);
            FigureForm form = f.Key;
            // The walk takes count_rotate_variants + 1 steps; with 3 variants, four turns must
            // lead back to the starting form.
            for (int i = 0; i <= f.Value.count_rotate_variants && f.Value.nextRotateForm != FigureForm.NONE; i++)
            {
                form = figures[form].nextRotateForm;
                Assert.Equal(f.Value.listFP.Count, figures[form].listFP.Count);
            }
            Assert.Equal(f.Key, form);
        }

        // The resource's numbers read the same where the device writes a decimal comma.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // de-DE writes a decimal comma, so -0.13 would be misread if the figure resource were
        // parsed with the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Restart();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal(-0.13f, scene.generator.mapFigures[FigureForm.CUBE_2x2].position2D.x);
    }
}
