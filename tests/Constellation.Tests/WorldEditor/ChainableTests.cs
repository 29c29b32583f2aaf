/*
 * Tests fence chaining in the world editor using helpers statically imported from
 * WorldEditorTests. BuildFence places a fence piece, confirms it, selects it and drags its
 * north-east chain arrow in half-tile mouse steps. Pieces reads back every placed fence clone,
 * ordered by x. Tests compare piece positions, saved and bulldozing flags, and the active island's
 * world objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IsoTools;
using UnityEngine;
using WorldEditing.Models;
using WorldEditing.UIElements.Chainable;
using WorldObject;
using Worlds.Interfaces;
using Xunit;
using static Constellation.Tests.WorldEditor.WorldEditorTests;
using IsoType = Isometric.IsoOrientation.IsoOrientationType;

namespace Constellation.Tests.WorldEditor
{
    /// <summary>Léa builds a fence on the first island of her challenge, extends it by dragging its arrows and bulldozes it.</summary>
    public class ChainableTests
    {
        /// <summary>Places a fence on iso tile (x, 18), confirms it, clicks it and drags its north-east arrow to iso x toX.</summary>
        private static List<IWorldObject> BuildFence(GameSession game, float x, float toX)
        {
            var fence = Place(game, "openWorldObjectPanelButton", "Clôture");
            var state = game.Resolve<WEStateModel>();
            Drag(game, fence, x, 18);
            game.Do("click confirmBtn");
            MouseOnTile(game, x, 18);
            game.Do("click " + GameSession.Named(fence.Transform.gameObject));
            Assert.Same(fence, state.SelectedObject);
            var arrow = UnityEngine.Object.FindObjectsOfType<ChainDragButton>().Single(b => b.IsoType == IsoType.NorthEast);
            game.Do("press " + GameSession.Named(arrow.gameObject));
            // The drag starts 1.5 tiles past the first piece and moves half a tile every two
            // frames. With x 6 and toX 12 the mouse visits 7.5, 8 and so on up to 12, and the
            // first test expects pieces at 6 through 11.
            for (var at = x + 1.5f; at <= toX; at += 0.5f)
            {
                MouseOnTile(game, at, 18);
                game.Frames(2);
            }
            game.Do("release");
            return Pieces();
        }

        private static void MouseOnTile(GameSession game, float x, float y)
        {
            // Adding 0.5 aims at the tile's centre before the iso position is converted to screen
            // coordinates.
            game.Mouse(UnityEngine.Object.FindObjectOfType<IsoWorld>().IsoToScreen(new Vector3(x + 0.5f, y + 0.5f, 0)));
        }

        private static List<IWorldObject> Pieces() => UnityEngine.Object.FindObjectsOfType<IsoMetadata>()
            .Where(m => m.name == "fence_wood(Clone)").Select(m => m.WorldObject).OrderBy(o => o.Position.x).ToList();

        [Fact]
        public void DraggingAnArrowExtendsTheFenceWithConfirmedPiecesUntilTheMouseIsReleased()
        {
            using var game = OpenChallenge();
            var pieces = BuildFence(game, 6, 12);
            Assert.Equal(new[] { 6f, 7f, 8f, 9f, 10f, 11f }, pieces.Select(p => p.Position.x));
            Assert.All(pieces, p => Assert.True(p.IsSaved && p.Position.y == 18));
            Assert.Subset(game.Resolve<IWorld>().ActiveSubWorld.WorldObjects.Values.ToHashSet(), pieces.ToHashSet());
            // Moving the mouse further after release must add no pieces, and every chain arrow
            // must be hidden.
            MouseOnTile(game, 14, 18);
            game.Frames(3);
            Assert.Equal(6, Pieces().Count);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<ChainDragButton>(), b => b.gameObject.activeSelf);
        }

        [Fact]
        public void BulldozingTrashesThePiecesTheMouseIsDraggedOver()
        {
            using var game = OpenChallenge();
            var pieces = BuildFence(game, 6, 12);
            MouseOnTile(game, 9, 18);
            // pieces[3] is the piece at x 9. Selecting it and then bulldozing marks every piece of
            // the chain.
            game.Do("click " + GameSession.Named(pieces[3].Transform.gameObject));
            game.Do("click bulldozeBtn");
            Assert.All(pieces, p => Assert.True(p.IsBulldozing));
            MouseOnTile(game, 6, 18);
            game.Do("press " + GameSession.Named(pieces[0].Transform.gameObject));
            // The drag sweeps from x 6 to x 8 in half-tile steps. Afterwards only the pieces from
            // index 4 on, at x 10 and 11, remain.
            for (var at = 6.5f; at <= 8; at += 0.5f)
            {
                MouseOnTile(game, at, 18);
                game.Frames(2);
            }
            game.Do("release");
            Assert.Equal(pieces.Skip(4), Pieces());
            game.Frames(2);
            // After two more frames, the first remaining piece no longer reports a south-west
            // connection.
            Assert.False(((WorldObject.DecorationObject.DecorationObjectFacade)pieces[4]).ChainableConnections.SouthWest);
            Assert.Empty(game.Resolve<IWorld>().ActiveSubWorld.WorldObjects.Values.Intersect(pieces.Take(4)));
        }

        [Fact]
        public void ChainingStopsBeforeATileThatCannotTakeAPiece()
        {
            using var game = OpenChallenge();
            var tree = PlaceTree(game);
            // A tree confirmed at x 9 blocks the row, so a chain started at 6 stops at 8 even
            // though the drag runs to 12.
            Drag(game, tree, 9, 18);
            game.Do("click confirmBtn");
            Assert.Equal(new[] { 6f, 7f, 8f }, BuildFence(game, 6, 12).Select(p => p.Position.x));
        }
    }
}
