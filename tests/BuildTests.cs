/*
 * Runs two end-to-end checks: pressing the board button one second into play must open exactly one
 * external page through Host, and a jBit_Player set to auto_play must run its jBit_shift_color on
 * the object and, because includeChildren is set, on its child's mesh as well.
 */
using UnityEngine;
using Xunit;

public class BuildTests
{
    [Fact]
    public void board_button_opens_the_google_duck_board()
    {
        using (Play p = new Play())
        {
            p.Do("wait 1");
            p.Do("press b_board");
            Assert.Equal(new[] { "http://www.games.example/more/board.htm?=and?=app_duck_" }, Host.OpenedUrls.ToArray());
        }
    }

    [Fact]
    public void jbit_player_shifts_the_colour_of_the_object_and_its_children()
    {
        Host.NewSession();
        GameObject g = null, child = null;
        Host.LoadScene(() =>
        {
            g = new GameObject("tinted");
            g.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new Vector3[3] };
            child = new GameObject("child");
            child.transform.parent = g.transform;
            child.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new Vector3[4] };
            jBit_shift_color shift = g.AddComponent<jBit_shift_color>();
            shift.color = Color.white;
            shift.amount = 0.5f;
            shift.includeChildren = true;
            jBit_Player player = g.AddComponent<jBit_Player>();
            player.auto_play = true;
            player.jBits = new jBit[] { shift };
        });
        Host.Step(0.1f);
        // Each mesh gets one colour per vertex, three on the parent and four on the child. White
        // shifted by amount 0.5 is expected to give mid grey on the last vertex of each after one
        // 0.1 s step.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), g.GetComponent<MeshFilter>().mesh.colors[2]);
        Assert.Equal(4, child.GetComponent<MeshFilter>().mesh.colors.Length);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), child.GetComponent<MeshFilter>().mesh.colors[3]);
        Assert.Empty(Host.Exceptions);
    }
}
