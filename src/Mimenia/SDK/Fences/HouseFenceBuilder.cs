/*
 * Builds and tracks decorative fences around player houses on an A* grid graph, one fence per
 * house. `AddFence` or `ReBuild` call `BuildFence`, which picks a ring of nodes around the house's
 * map object and shifts blocked sides outward. It then instantiates one prefab per tile and marks
 * tiles on the entrance or on tag-3 node pairs as doors. Selection by click drives a highlight and
 * a delete bubble, and the parameterless `DeleteFence` acts on the shared `SelectedFence` field.
 * `OnMobMove` and `CheckGate` play gate animations when an agent steps through a door tile. Only
 * house and fence ids are saved; tiles are rebuilt from the map after load, once
 * `MapObject.OnAllCollidersActivated` fires.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Pathfinding;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Mimenia.SDK.Fences
{
    public class HouseFenceBuilder : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the last builder to wake is the one other code reaches through this
        /// field.
        /// </summary>
        public static HouseFenceBuilder Instance;
        /// <summary>
        /// Bubble shown over a selected fence; its first bubble gets the delete action each time a
        /// fence is clicked.
        /// </summary>
        public BubbleGroup DeleteButton;

        /// <summary>
        /// Fence acted on by the parameterless DeleteFence; set by OnClick and by
        /// DeleteFence(ushort), cleared by DeselectFence.
        /// </summary>
        private HouseFence SelectedFence;
        /// <summary>
        /// Every fence known to the builder. AddFence removes an existing fence for the same house
        /// before adding, so it keeps one entry per house id; Deserialize fills it from the save
        /// without that check.
        /// </summary>
        private List<HouseFence> fences = new List<HouseFence>();
        /// <summary>
        /// Fences added to the list in Deserialize when the saved data has no "fence" array.
        /// </summary>
        public List<HouseFence> InitFences;

        /// <summary>
        /// Previous and current house view positions, used by DragFence to move tiles by the change
        /// between calls; ReBuild resets currentPosition to zero.
        /// </summary>
        private Vector3 prevPosition;
        private Vector3 currentPosition;

        /// <summary>
        /// Passed to the confirm window opened from the delete bubble.
        /// </summary>
        private const string DeleteTag = "delete_fence";

        /// <summary>
        /// Returns the "coins" value from the local filter data of the fence entity, read as
        /// hundredths. For example, a stored value of 150 gives 1.5, and a house with no fence
        /// gives 0.
        /// </summary>
        public float GetCoinBonus(ushort houseID)
        {
            HouseFence HF = GetFenceByHouseID(houseID);
            if (HF == null)
            {
                return 0;
            }

            // The fence entity is looked up by the fence type id, not the house id.
            EntityData Entity = EntityDatabase.instance[HF.FenceID];
            var Local = Filter<FilterValuesGlobalData, FilterValuesLocalData>.GetLocals(Entity);

            return Local.GetValue<short>("coins", 0) / 100f;
        }

        private void Awake()
        {
            Instance = this;

            // Registers Serialize and Deserialize under the "fence" key, so fence data is saved
            // and loaded together with the rest of the player data.
            PlayerData.SerializationSubscribe<JsonObject>("fence", Serialize, Deserialize);
        }

        /// <summary>
        /// Subscribes the rebuild and empty-click handlers only when the active player is the
        /// current one, so fences are rebuilt and deselected only for that player.
        /// </summary>
        private void Suscribe()
        {
            // Called from Deserialize right after UnSuscribe, so repeated loads never stack
            // duplicate handlers.
            if (Player.Active.IsCurrent())
            {
                MapObject.OnAllCollidersActivated += InitReBuild;
                GameCamera.OnEmptyClick += OnEmptyClick;
            }
        }

        private void UnSuscribe()
        {
            MapObject.OnAllCollidersActivated -= InitReBuild;
            GameCamera.OnEmptyClick -= OnEmptyClick;
        }

        /// <summary>
        /// Drops the event handlers and the "fence" serialization key registered in Awake.
        /// </summary>
        private void OnDestroy()
        {
            UnSuscribe();
            PlayerData.SerializationUnsubscribe("fence");
        }

        /// <summary>
        /// Clicking on empty ground clears the selection and hides the delete bubble.
        /// </summary>
        private void OnEmptyClick()
        {			
            DeselectFence();
        }

        /// <summary>
        /// Selects the fence that owns the clicked tile, then shows a highlight around it and the
        /// delete bubble above it. A click that finds no fence deselects, unless a confirm window
        /// is open; this keeps SelectedFence in place for a pending delete.
        /// </summary>
        public void OnClick(FenceView target)
        {
            HouseFence HF = GetHouseFenceByTile(target);
            if (HF != null)
            {
                // The handler is rebuilt on each click. The confirm callback calls the
                // parameterless DeleteFence, which deletes whatever SelectedFence holds at the
                // moment of confirmation.
                DeleteButton.bubbles[0].GetComponent<BubbleButton>().onClick = () =>
                    {
                        var confirm = GUIManager.Instance.OpenWindow<UIConfirmAction>();
                        confirm.Init(() => { DeleteFence(); }, null, DeleteTag);
                        DeleteButton.gameObject.SetActive(false);
                    };

                // Finds the rectangle spanned by all tile positions on the x and z axes; z is
                // stored in the y variables.
                float xMin = float.MaxValue;
                float yMin = float.MaxValue;
                float xMax = float.MinValue;
                float yMax = float.MinValue;

                foreach (FenceTile fence in HF.FenceTiles)
                {
                    if (fence.go.transform.position.x < xMin)
                    {
                        xMin = fence.go.transform.position.x;
                    }
                    if (fence.go.transform.position.z < yMin)
                    {
                        yMin = fence.go.transform.position.z;
                    }
                    if (fence.go.transform.position.x > xMax)
                    {
                        xMax = fence.go.transform.position.x;
                    }
                    if (fence.go.transform.position.z > yMax)
                    {
                        yMax = fence.go.transform.position.z;
                    }
                }

                // The highlight centre is the middle of that rectangle, at the height of the first
                // tile.
                Vector3 highlightPosition = new Vector3((xMax + xMin) / 2, HF.FenceTiles.First().go.transform.position.y, (yMax + yMin) / 2);

                // One is added to each side because the tile positions are edge points. For
                // example, tiles spanning x from 3 to 7 give a width of 5.
                SelectionHighlight.instance.ShowHighlight(highlightPosition, new Vector2(xMax - xMin + 1, yMax - yMin + 1));

                SelectedFence = HF;

                // Places the bubble two units up and along both ground axes from the highlight
                // centre.
                DeleteButton.transform.position = highlightPosition + 2 * Vector3.one;
                DeleteButton.gameObject.SetActive(true);
            }
            else if (GUIManager.Instance.GetWindow<UIConfirmAction>().IsOpened == false)
            {
                // Runs only when no confirm window is open, so a stray click during confirmation
                // doesn't drop the fence about to be deleted.
                Instance.DeselectFence();
            }
        }

        /// <summary>
        /// Returns the price item of the fence type on the given house, or null when that house has
        /// no fence.
        /// </summary>
        public Item GetFencePrice(int houseId)
        {
            // -1 marks "not found", since fence ids are compared against it below.
            int fenceId = -1;
            foreach (HouseFence HF in fences)
            {
                if (HF.HouseId == houseId)
                {
                    fenceId = HF.FenceID;
                    break;
                }
            }
            if (fenceId == -1)
            {
                return null;
            }

            EntityData fenceEntity = EntityDatabase.instance[fenceId];
            return EntityHelper.Price(fenceEntity);
        }

        /// <summary>
        /// Returns true when any tile of any fence sits on this node, and writes that fence's house
        /// id into houseId. On false, houseId is left unchanged.
        /// </summary>
        public bool CheckNodeHasFence(GraphNode node, ref ushort houseId)
        {
            foreach (HouseFence HF in fences)
            {
                foreach (var fence in HF.FenceTiles)
                {
                    if (fence.Node == node)
                    {
                        houseId = HF.HouseId;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when a map object straddles a fence line, meaning some but not all nodes
        /// under its bounding box are fenced. For example, 6 nodes with 2 fenced gives true, while
        /// 0 or 6 fenced gives false.
        /// </summary>
        public bool CheckCrossFence(MapObject mo)
        {
            int count = 0;
            // houseId keeps the last fence owner found across iterations. This lets nodes owned by
            // that house's own safety area count as inside the fence.
            ushort houseId = 0;

            GridGraph gg = AstarPath.active.astarData.gridGraph;
            List<GraphNode> nodes = gg.GetNodesInArea(mo.BoundingBox);

            foreach (var node in nodes)
            {
                var owner = node.GetMapObjectBySafetyNode();
                if (CheckNodeHasFence(node, ref houseId) || (owner != null && owner.data.Entity.ID == houseId))
                {
                    count++;
                }
            }

            return count != 0 && count != nodes.Count;
        }

        /// <summary>
        /// Clears the selection and hides the delete bubble. The null check allows calls from
        /// Deserialize and other paths when no bubble is assigned.
        /// </summary>
        public void DeselectFence()
        {
            SelectedFence = null;

            if (DeleteButton != null)
                DeleteButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Moves the house's fence tiles along with the house while it is dragged. Each call shifts
        /// tiles by the change in the house view position since the previous call.
        /// </summary>
        public void DragFence(ushort houseId)
        {
            HouseFence HF = GetFenceByHouseID(houseId);
            if (HF == null)
            {
                return;
            }

            EntityBase entity = Player.Current.Entities.GetEntityByID(houseId);

            // After ReBuild resets currentPosition to zero, the first call sees a zero
            // prevPosition and only lifts the tiles by 0.64. Later calls apply the difference. For
            // example, going from (4,0,5) to (5,0,5) moves every tile one unit along x.
            prevPosition = currentPosition;
            currentPosition = entity.ViewObjectPosition;

            foreach (FenceTile fence in HF.FenceTiles)
            {
                if (prevPosition == Vector3.zero)
                {
                    fence.go.transform.position += new Vector3(0, 0.64f, 0);
                }
                else
                {
                    fence.go.transform.position += currentPosition - prevPosition;
                }
            }
        }

        /// <summary>
        /// One-shot handler: rebuilds all fences once colliders are active, then unsubscribes
        /// itself so later activations don't rebuild again.
        /// </summary>
        private void InitReBuild()
        {
            ReBuild();
            MapObject.OnAllCollidersActivated -= InitReBuild;
        }

        /// <summary>
        /// Destroys and rebuilds the tiles of every fence, or only those of the given house when
        /// houseId is not -1. A fence whose FenceTiles is null is skipped.
        /// </summary>
        public void ReBuild(int houseId = -1)
        {
            for (int i = 0; i < fences.Count; i++)
            {
                if (houseId == -1 || fences[i].HouseId == houseId)
                {
                    if (fences[i].FenceTiles != null)
                    {
                        foreach (FenceTile fence in fences[i].FenceTiles)
                        {
                            Destroy(fence.go);
                        }

                        fences[i].FenceTiles.Clear();

                        // The entry is copied into a local so it can be passed by ref, then
                        // written back.
                        HouseFence houseFence = fences[i];
                        BuildFence(ref houseFence);
                        fences[i] = houseFence;

                        // Resets drag tracking so the next DragFence call treats itself as the
                        // first one.
                        currentPosition = Vector3.zero;
                    }
                }
            }


        }

        /// <summary>
        /// Creates a fence of the given type around the house and adds it to the list. Any existing
        /// fence on that house is deleted first, which also hides the selection highlight.
        /// </summary>
        public void AddFence(EntityData fenceEntity, ushort houseId)
        {
            HouseFence houseFence = new HouseFence();
            houseFence.FenceID = fenceEntity.id;
            houseFence.HouseId = houseId;

            if (GetFenceByHouseID(houseFence.HouseId) != null)
            {
                DeleteFence(houseId);
            }

            BuildFence(ref houseFence);

            fences.Add(houseFence);
        }

        /// <summary>
        /// Returns the first fence for the house, or null when there is none.
        /// </summary>
        private HouseFence GetFenceByHouseID(ushort houseID)
        {
            foreach (HouseFence HF in fences)
            {
                if (HF.HouseId == houseID)
                {
                    return HF;
                }
            }
            return null;
        }

        /// <summary>
        /// Deletes the fence on the given house by routing it through SelectedFence. When the house
        /// has no fence, this only hides the highlight and leaves SelectedFence null.
        /// </summary>
        public void DeleteFence(ushort houseID)
        {
            HouseFence HF = GetFenceByHouseID(houseID);
            SelectedFence = HF;
            DeleteFence();
        }

        /// <summary>
        /// Always hides the highlight. When a fence is selected, it destroys that fence's tile
        /// objects and removes it from the list, but SelectedFence still refers to the removed
        /// fence.
        /// </summary>
        private void DeleteFence()
        {
            SelectionHighlight.instance.Hide();
            if (SelectedFence != null)
            {
                foreach (FenceTile fence in SelectedFence.FenceTiles)
                {
                    Destroy(fence.go);
                }
                fences.Remove(SelectedFence);
            }
        }

        /// <summary>
        /// Checks that the house has a fence with at least one built tile. A fenceId of -1 matches
        /// any fence type, otherwise only that type.
        /// </summary>
        public bool FenceExists(ushort houseID, int fenceId = -1)
        {
            foreach (HouseFence HF in fences)
            {
                if (HF.HouseId == houseID)
                {
                    if (fenceId == -1 || HF.FenceID == fenceId)
                    {
                        if (HF.FenceTiles.Count > 0)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Lays out fence tiles on a one-node ring around the house. It runs three passes, each of
        /// which can push a whole side one node outward. It then instantiates a prefab per tile and
        /// adds the tiles to houseFence.FenceTiles. It returns without adding tiles when the house
        /// entity or its map object is missing.
        /// </summary>
        private void BuildFence(ref HouseFence houseFence)
        {
            GridGraph gg = AstarPath.active.astarData.gridGraph;

            EntityBase houseEntity = Player.Current.Entities.GetEntityByID(houseFence.HouseId);
            if (houseEntity == null) return;

            ComponentMapObjectData mapData = houseEntity.GetData<ComponentMapObjectData>();
            MapObject mo = mapData.mapObject;
            if (mo == null) return;

            // The footprint in nodes, rounded from the map object's x and z size.
            int _sizeX = (int)Math.Round(mo.MapSize.x);
            int _sizeY = (int)Math.Round(mo.MapSize.z);

            ComponentMapObjectSettings settings = houseEntity.GetSettings<ComponentMapObjectSettings>();
            Vector3 entrance = settings.EntrancePosition;
            // The entrance node is the first grid node within a one-unit box at the house position
            // plus the configured entrance offset.
            GraphNode entranceNode = gg.GetNodesInArea(new Bounds(mo.transform.position + entrance, Vector3.one)).First();

            List<FenceTile> fenceTiles = new List<FenceTile>();
            // Per side flags: true means every tile on that side is moved one node outward.
            Dictionary<Direction, bool> needToFix = new Dictionary<Direction, bool>
            {
                { Direction.DOWN, false },
                { Direction.UP, false },
                { Direction.LEFT, false },
                { Direction.RIGHT, false }
            };

            // The ring is the nodes inside a box four nodes wider than the footprint but outside
            // one two nodes wider. For example, a 2 by 2 house gives a 6 by 6 area minus a 4 by 4
            // area, leaving a band one node thick with a one-node gap to the house.
            List<GraphNode> zone = new List<GraphNode>();
            var spotBig = gg.GetNodesInArea(new Bounds(mo.transform.position, new Vector3(_sizeX + 4, 1, _sizeY + 4)));
            var spotSmall = gg.GetNodesInArea(new Bounds(mo.transform.position, new Vector3(_sizeX + 2, 1, _sizeY + 2)));
            foreach (var node in spotBig)
            {
                if (!spotSmall.Contains(node))
                {
                    zone.Add(node);
                }
            }

            // A node with a ring neighbour above or below lies on a vertical side and gets a RIGHT
            // tile (left of the centre) or a LEFT tile (right of the centre). A node with ring
            // neighbours sideways lies on a horizontal side and gets UP (below the centre in z) or
            // DOWN (above it). Corner nodes meet both tests and get two tiles.
            foreach (var node in zone)
            {
                if (zone.Contains(node.GetNeighboor(Direction.DOWN)) || zone.Contains(node.GetNeighboor(Direction.UP)))
                {
                    if (node.position.x < mo.transform.position.x)
                    {
                        FenceTile fence = new FenceTile
                        {
                            Node = node,
                            Direction = Direction.RIGHT
                        };
                        fenceTiles.Add(fence);
                    }
                }

                if (zone.Contains(node.GetNeighboor(Direction.DOWN)) || zone.Contains(node.GetNeighboor(Direction.UP)))
                {
                    if (node.position.x > mo.transform.position.x)
                    {
                        FenceTile fence = new FenceTile
                        {
                            Node = node,
                            Direction = Direction.LEFT
                        };
                        fenceTiles.Add(fence);
                    }
                }

                if (zone.Contains(node.GetNeighboor(Direction.LEFT)) || zone.Contains(node.GetNeighboor(Direction.RIGHT)))
                {
                    if (node.position.z < mo.transform.position.z)
                    {
                        FenceTile fence = new FenceTile
                        {
                            Node = node,
                            Direction = Direction.UP
                        };
                        fenceTiles.Add(fence);
                    }
                }

                if (zone.Contains(node.GetNeighboor(Direction.LEFT)) || zone.Contains(node.GetNeighboor(Direction.RIGHT)))
                {
                    if (node.position.z > mo.transform.position.z)
                    {
                        FenceTile fence = new FenceTile
                        {
                            Node = node,
                            Direction = Direction.DOWN
                        };
                        fenceTiles.Add(fence);
                    }
                }

            }

            // First pass: a non-corner tile on a node that can't take a fence, or that any
            // object's safety area covers, flags its whole side.
            foreach (FenceTile fenceTile in fenceTiles)
            {
                if (!FenceAvailible(fenceTile.Node, houseEntity.ID) || fenceTile.Node.GetMapObjectBySafetyNode() != null)
                {
                    if (!IsCornerNode(fenceTile.Node, zone))
                    {
                        needToFix[fenceTile.Direction] = true;
                    }
                }
            }

            // Drops the end tiles of the perpendicular sides for each flagged side before it is
            // moved.
            RemoveCornerNodes(fenceTiles, needToFix, zone);

            // Moves each tile on a flagged side one node away from the house, the opposite way to
            // its tile direction.
            for (int i = 0; i < fenceTiles.Count; i++)
            {
                if (needToFix[fenceTiles[i].Direction])
                {
                    switch (fenceTiles[i].Direction)
                    {
                        case Direction.UP: { fenceTiles[i].Node = fenceTiles[i].Node.GetNeighboor(Direction.DOWN); break; }
                        case Direction.LEFT: { fenceTiles[i].Node = fenceTiles[i].Node.GetNeighboor(Direction.RIGHT); break; }
                        case Direction.DOWN: { fenceTiles[i].Node = fenceTiles[i].Node.GetNeighboor(Direction.UP); break; }
                        case Direction.RIGHT: { fenceTiles[i].Node = fenceTiles[i].Node.GetNeighboor(Direction.LEFT); break; }
                    }
                }
            }

            // The ring is replaced by the moved tile nodes, so the next corner tests use the new
            // outline.
            zone.Clear();

            foreach (FenceTile ft in fenceTiles)
            {
                zone.Add(ft.Node);
            }

            needToFix = new Dictionary<Direction, bool>
            {
                { Direction.DOWN, false },
                { Direction.UP, false },
                { Direction.LEFT, false },
                { Direction.RIGHT, false }
            };

            // Second pass: like the first, but the house's own safety area no longer blocks a
            // tile.
            for (int i = 0; i < fenceTiles.Count; i++)
            {
                if (!FenceAvailible(fenceTiles[i].Node, houseEntity.ID) || (fenceTiles[i].Node.GetMapObjectBySafetyNode() != null && fenceTiles[i].Node.GetMapObjectBySafetyNode() != mo))
                {
                    if (!IsCornerNode(fenceTiles[i].Node, zone))
                    {
                        needToFix[fenceTiles[i].Direction] = true;
                    }
                }
            }

            // A blocked corner tile flags its own side when another tile on the same node belongs
            // to a side not yet flagged. Flags set earlier in this loop affect later checks.
            for (int i = 0; i < fenceTiles.Count; i++)
            {
                if (!FenceAvailible(fenceTiles[i].Node, houseEntity.ID) || (fenceTiles[i].Node.GetMapObjectBySafetyNode() != null && fenceTiles[i].Node.GetMapObjectBySafetyNode() != mo))
                {
                    if (IsCornerNode(fenceTiles[i].Node, zone))
                    {
                        foreach (FenceTile cfenceTile in fenceTiles)
                        {
                            if (cfenceTile.Node.NodeIndex == fenceTiles[i].Node.NodeIndex && cfenceTile != fenceTiles[i] && needToFix[cfenceTile.Direction] == false)
                            {
                                needToFix[fenceTiles[i].Direction] = true;
                            }
                        }

                    }
                }
            }

            // The second removal and shift use the flags from both loops above.
            RemoveCornerNodes(fenceTiles, needToFix, zone);

            for (int i = 0; i < fenceTiles.Count; i++)
            {
                if (needToFix[fenceTiles[i].Direction])
                {
                    switch (fenceTiles[i].Direction)
                    {
                        case Direction.UP: { fenceTiles[i].Node = fenceTiles[i].Node.GetNeighboor(Direction.DOWN); break; }
                        case Direction.LEFT: { fenceTiles[i].Node = fenceTiles[i].Node.GetNeighboor(Direction.RIGHT); break; }
                        case Direction.DOWN: { fenceTiles[i].Node = fenceTiles[i].Node.GetNeighboor(Direction.UP); break; }
                        case Direction.RIGHT: { fenceTiles[i].Node = fenceTiles[i].Node.GetNeighboor(Direction.LEFT); break; }
                    }
                }
            }

            // The outline is rebuilt again for the third removal below.
            zone.Clear();

            foreach (FenceTile ft in fenceTiles)
            {
                zone.Add(ft.Node);
            }

            needToFix = new Dictionary<Direction, bool>
            {
                { Direction.DOWN, false },
                { Direction.UP, false },
                { Direction.LEFT, false },
                { Direction.RIGHT, false }
            };

            // Third pass: a tile on a decoration flags its side when any node of that decoration
            // is neither a tile node nor one of the house's safety nodes. This way the fence
            // doesn't cut a decoration in two.
            foreach (FenceTile fenceTile in fenceTiles)
            {
                if (fenceTile.Node.mapObject != null)
                {
                    if (fenceTile.Node.mapObject.data.Entity.EntityData.Category == EntityCategory.Decoration)
                    {
                        if (fenceTile.Node.mapObject)
                        {
                            foreach (var decorNode in fenceTile.Node.mapObject.Nodes)
                            {
                                if (fenceTiles.Find(x => x.Node.NodeIndex == decorNode.NodeIndex) == null)
                                {
                                    if (!mo.SafetyNodes.Contains(decorNode))
                                    {
                                        needToFix[fenceTile.Direction] = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Sides flagged here are moved during instantiation below, using the grid's neighbour
            // offset table.
            RemoveCornerNodes(fenceTiles, needToFix, zone);

            EntityData fenceEntity = EntityDatabase.instance[houseFence.FenceID];

            // Turns each remaining tile into a prefab instance. It is placed half a node from its
            // node centre on the side facing away from the house, and turned 180 degrees for
            // UP/DOWN or 90 degrees for LEFT/RIGHT.
            for (int i = 0; i < fenceTiles.Count; i++)
            {
                FenceTile fenceTile = fenceTiles[i];
                // The back reference lets GetHouseFenceByTile find the fence from a clicked view.
                fenceTile.Fence = houseFence;
                Vector3 fencePosition = new Vector3();
                Vector3 fenceRotation = new Vector3();
                Vector3 fenceScale = new Vector3();
                switch (fenceTile.Direction)
                {
                    case Direction.UP:
                        {
                            if (needToFix[fenceTile.Direction])
                            {
                                // Moves a third-pass flagged tile one grid step using the
                                // neighbour offset of that side.
                                fenceTile.Node = gg.nodes[((GridNode)fenceTile.Node).NodeInGridIndex + gg.neighbourOffsets[2]];
                            }
                            fencePosition = (Vector3)fenceTile.Node.position + new Vector3(0, 0, -0.5f);
                            fenceRotation = new Vector3(0, 180, 0);
                            break;
                        }
                    case Direction.LEFT:
                        {
                            if (needToFix[fenceTile.Direction])
                            {
                                fenceTile.Node = gg.nodes[((GridNode)fenceTile.Node).NodeInGridIndex + gg.neighbourOffsets[3]];
                            }
                            fencePosition = (Vector3)fenceTile.Node.position + new Vector3(0.5f, 0, 0);
                            fenceRotation = new Vector3(0, 90, 0);
                            break;
                        }
                    case Direction.DOWN:
                        {
                            if (needToFix[fenceTile.Direction])
                            {
                                fenceTile.Node = gg.nodes[((GridNode)fenceTile.Node).NodeInGridIndex + gg.neighbourOffsets[0]];
                            }
                            fencePosition = (Vector3)fenceTile.Node.position + new Vector3(0, 0, 0.5f);
                            fenceRotation = new Vector3(0, 180, 0);
                            break;
                        }
                    case Direction.RIGHT:
                        {
                            if (needToFix[fenceTile.Direction])
                            {
                                fenceTile.Node = gg.nodes[((GridNode)fenceTile.Node).NodeInGridIndex + gg.neighbourOffsets[1]];
                            }
                            fencePosition = (Vector3)fenceTile.Node.position + new Vector3(-0.5f, 0, 0);
                            fenceRotation = new Vector3(0, 90, 0);
                            break;
                        }
                }

                // The offset is added to the prefab's own position and the rotation to its own
                // rotation.
                GameObject fenceGo = Instantiate(fenceEntity.prefab);
                fenceGo.transform.position += fencePosition;
                fenceGo.transform.localScale += fenceScale;
                fenceGo.transform.Rotate(fenceRotation);

                // Parented under the builder object.
                fenceGo.transform.SetParent(this.transform);
                FenceView fenceView = fenceGo.GetComponent<FenceView>();

                // The view and the tile refer to each other; OnClick and OpenGate use these links.
                fenceView.Tile = fenceTile;
                fenceTile.View = fenceView;
                fenceTile.go = fenceView.gameObject;

                houseFence.FenceTiles.Add(fenceTile);

                // A tile on the entrance node, or whose node and outward neighbour both have tag
                // 3, becomes a door. If SetDoor fails, the sprite is hidden. If it succeeds, the
                // Animator is enabled, which OpenGate requires before it will animate the gate.
                if (fenceTile.Node.NodeIndex == entranceNode.NodeIndex || IsEntrace(fenceTile))
                {
                    if (fenceView.SetDoor() == false)
                    {
                        SpriteRenderer spr = fenceGo.GetComponent<SpriteRenderer>();
                        spr.enabled = false;
                    }
                    else
                    {
                        fenceGo.GetComponent<Animator>().enabled = true;
                    }
                }
                else
                {
                    fenceView.SetFence();
                }
            }

            // Set runs only after every tile of this fence has been created and linked.
            foreach (var fenceTile in fenceTiles)
            {
                fenceTile.View.Set();
            }
        }

        /// <summary>
        /// For each flagged side, collects tiles on the two perpendicular sides whose neighbour in
        /// that direction is not in fenceNodes; these are the end tiles at that end of each side.
        /// Removal happens after collection so the list isn't changed while it is read, and a tile
        /// collected twice is removed once per entry.
        /// </summary>
        private void RemoveCornerNodes(List<FenceTile> fenceTiles, Dictionary<Direction, bool> shiftingDirections, List<GraphNode> fenceNodes)
        {
            List<FenceTile> cornersToRemove = new List<FenceTile>();

            foreach (var direction in shiftingDirections)
            {
                if (!direction.Value)
                    continue;

                switch (direction.Key)
                {
                    case Direction.UP:
                        {
                            for (int i = 0; i < fenceTiles.Count; i++)
                            {
                                if (fenceTiles[i].Direction == Direction.LEFT || fenceTiles[i].Direction == Direction.RIGHT)
                                {
                                    if (!fenceNodes.Contains(fenceTiles[i].Node.GetNeighboor(Direction.UP)))
                                    {
                                        cornersToRemove.Add(fenceTiles[i]);
                                    }
                                }
                            }
                            break;
                        }
                    case Direction.LEFT:
                        {
                            for (int i = 0; i < fenceTiles.Count; i++)
                            {
                                if (fenceTiles[i].Direction == Direction.UP || fenceTiles[i].Direction == Direction.DOWN)
                                {
                                    if (!fenceNodes.Contains(fenceTiles[i].Node.GetNeighboor(Direction.LEFT)))
                                    {
                                        cornersToRemove.Add(fenceTiles[i]);
                                    }
                                }
                            }
                            break;
                        }
                    case Direction.DOWN:
                        {
                            for (int i = 0; i < fenceTiles.Count; i++)
                            {
                                if (fenceTiles[i].Direction == Direction.LEFT || fenceTiles[i].Direction == Direction.RIGHT)
                                {
                                    if (!fenceNodes.Contains(fenceTiles[i].Node.GetNeighboor(Direction.DOWN)))
                                    {
                                        cornersToRemove.Add(fenceTiles[i]);
                                    }
                                }
                            }
                            break;
                        }
                    case Direction.RIGHT:
                        {
                            for (int i = 0; i < fenceTiles.Count; i++)
                            {
                                if (fenceTiles[i].Direction == Direction.UP || fenceTiles[i].Direction == Direction.DOWN)
                                {
                                    if (!fenceNodes.Contains(fenceTiles[i].Node.GetNeighboor(Direction.RIGHT)))
                                    {
                                        cornersToRemove.Add(fenceTiles[i]);
                                    }
                                }
                            }
                            break;
                        }
                }
            }

            foreach (FenceTile node in cornersToRemove)
            {
                fenceTiles.Remove(node);
            }
        }

        /// <summary>
        /// A node is a corner unless it has list neighbours both above and below, or both left and
        /// right. For example, a node with list neighbours only above and to the right is a corner.
        /// A null node is never a corner.
        /// </summary>
        private bool IsCornerNode(GraphNode node, List<GraphNode> zone)
        {
            if (node == null)
                return false;

            if (zone.Contains(node.GetNeighboor(Direction.UP)) && zone.Contains(node.GetNeighboor(Direction.DOWN))
                || zone.Contains(node.GetNeighboor(Direction.LEFT)) && zone.Contains(node.GetNeighboor(Direction.RIGHT)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A node can take a fence when it exists, has tag 0 or 3, lies in an unlocked area, and
        /// holds no object other than this house or a decoration. It also fails when another
        /// house's fence already sits on it and its object is not that house.
        /// </summary>
        private bool FenceAvailible(GraphNode node, ushort houseId)
        {
            if (node == null)
                return false;

            if (node.Tag != 0u && node.Tag != 3u)
                return false;

            if (node.area == -1 || AreaManager.GetUnlocked(node.area) == false)
                return false;

            if (node.mapObject && node.mapObject.data.Entity.ID != houseId && node.mapObject.data.Entity.EntityData.Category != EntityCategory.Decoration)
                return false;

            // houseId is a by-value parameter, so CheckNodeHasFence only updates this method's
            // copy. After a match, the object test compares against the owner of the existing
            // fence.
            if (CheckNodeHasFence(node, ref houseId) && node.mapObject && node.mapObject.data.Entity.ID != houseId)
                return false;

            return true;
        }

        /// <summary>
        /// A tile is a gate when its node and that node's neighbour in the tile's direction both
        /// have tag 3.
        /// </summary>
        private bool IsEntrace(FenceTile fence)
        {
            switch (fence.Direction)
            {
                case Direction.DOWN:
                    {
                        var neighbour = fence.Node.GetNeighboor(Direction.DOWN);
                        if (fence.Node.Tag == 3u && neighbour.Tag == 3u)
                            return true;
                        break;
                    }
                case Direction.RIGHT:
                    {
                        var neighbour = fence.Node.GetNeighboor(Direction.RIGHT);
                        if (fence.Node.Tag == 3u && neighbour.Tag == 3u)
                            return true;
                        break;
                    }
                case Direction.UP:
                    {
                        var neighbour = fence.Node.GetNeighboor(Direction.UP);
                        if (fence.Node.Tag == 3u && neighbour.Tag == 3u)
                            return true;
                        break;
                    }
                case Direction.LEFT:
                    {
                        var neighbour = fence.Node.GetNeighboor(Direction.LEFT);
                        if (fence.Node.Tag == 3u && neighbour.Tag == 3u)
                            return true;
                        break;
                    }
            }
            return false;
        }

        /// <summary>
        /// Runs one second after being scheduled. It checks whether the agent's step from curPoint
        /// to nextPoint crosses a gate tile, in either direction, and starts OpenGate for the fence
        /// found.
        /// </summary>
        private IEnumerator CheckGate(NavAgent target, Vector3 curPoint, Vector3 nextPoint)
        {
            yield return new WaitForSeconds(1.0f);

            GridGraph gridGraph = AstarPath.active.astarData.gridGraph;
            // Each point is mapped to the first grid node within a one-unit box around it.
            GraphNode curNode = gridGraph.GetNodesInArea(new Bounds(curPoint, Vector3.one)).First();
            GraphNode nextNode = gridGraph.GetNodesInArea(new Bounds(nextPoint, Vector3.one)).First();
            bool cross = false;
            ushort houseId = 0;
            // Crossing outward: curNode holds a gate tile, and nextNode is its neighbour in that
            // tile's direction.
            if (CheckNodeHasFence(curNode, ref houseId))
            {
                var HF = GetFenceByHouseID(houseId);
                foreach (FenceTile ft in HF.FenceTiles)
                {
                    if (ft.Node == curNode && IsEntrace(ft))
                    {
                        switch (ft.Direction)
                        {
                            case Direction.DOWN:
                                {
                                    cross = curNode.GetNeighboor(Direction.DOWN) == nextNode;
                                    break;
                                }
                            case Direction.UP:
                                {
                                    cross = curNode.GetNeighboor(Direction.UP) == nextNode;
                                    break;
                                }
                            case Direction.LEFT:
                                {
                                    cross = curNode.GetNeighboor(Direction.LEFT) == nextNode;
                                    break;
                                }
                            case Direction.RIGHT:
                                {
                                    cross = curNode.GetNeighboor(Direction.RIGHT) == nextNode;
                                    break;
                                }
                        }
                        // Only the first gate tile on the node is checked.
                        break;
                    }
                }
            }

            if (cross)
            {
                // The gate is looked up on nextNode.
                StartCoroutine(OpenGate(houseId, nextNode));
            }
            cross = false;
            // Crossing inward: nextNode holds a gate tile, and curNode is its neighbour in that
            // tile's direction. houseId keeps its earlier value when nextNode has no fence.
            if (CheckNodeHasFence(nextNode, ref houseId))
            {
                var HF = GetFenceByHouseID(houseId);
                foreach (FenceTile FT in HF.FenceTiles)
                {
                    if (FT.Node == nextNode && IsEntrace(FT))
                    {
                        switch (FT.Direction)
                        {
                            case Direction.DOWN:
                                {
                                    cross = nextNode.GetNeighboor(Direction.DOWN) == curNode;
                                    break;
                                }
                            case Direction.UP:
                                {
                                    cross = nextNode.GetNeighboor(Direction.UP) == curNode;
                                    break;
                                }
                            case Direction.LEFT:
                                {
                                    cross = nextNode.GetNeighboor(Direction.LEFT) == curNode;
                                    break;
                                }
                            case Direction.RIGHT:
                                {
                                    cross = nextNode.GetNeighboor(Direction.RIGHT) == curNode;
                                    break;
                                }
                        }

                        break;
                    }
                }
            }

            if (cross)
            {
                StartCoroutine(OpenGate(houseId, nextNode));
            }
            // Releases the agent so OnMobMove can schedule the next check.
            target.WaitForGateCheck = false;
        }

        /// <summary>
        /// Allows at most one pending gate check per agent. Moves reported while a check is waiting
        /// are ignored.
        /// </summary>
        public void OnMobMove(NavAgent target, Vector3 curPoint, Vector3 nextPoint)
        {
            if (!target.WaitForGateCheck)
            {
                StartCoroutine(CheckGate(target, curPoint, nextPoint));
                target.WaitForGateCheck = true;
            }
        }

        /// <summary>
        /// Plays the open animation on the gate tile at gateNode, waits two seconds, then plays the
        /// close animation. Tiles without an enabled Animator, such as fences or failed doors, are
        /// skipped.
        /// </summary>
        private IEnumerator OpenGate(ushort houseID, GraphNode gateNode)
        {
            var houseFence = GetFenceByHouseID(houseID);

            FenceView gateTile = null;

            foreach (FenceTile fenceTile in houseFence.FenceTiles)
            {
                if (fenceTile.Node.NodeIndex == gateNode.NodeIndex)
                {
                    gateTile = fenceTile.View;
                    break;
                }
            }

            if (gateTile != null && gateTile.GetComponent<Animator>() && gateTile.GetComponent<Animator>().enabled)
            {
                gateTile.GetComponent<Animator>().CrossFade("openGate", 0f);
                yield return new WaitForSeconds(2);

                // The tile can be destroyed by a rebuild or delete during the wait. Unity's null
                // comparison then skips the close animation.
                if (gateTile != null)
                {
                    gateTile.GetComponent<Animator>().CrossFade("closedGate", 0f);
                }
            }
        }

        /// <summary>
        /// Returns the fence that owns the clicked tile, or null when the view or its tile is
        /// missing.
        /// </summary>
        public HouseFence GetHouseFenceByTile(FenceView view)
        {
            if (view != null && view.Tile != null)
                return view.Tile.Fence;

            return null;
        }

        /// <summary>
        /// Saves only each fence's type id and house id; the tiles are rebuilt from the map after
        /// load.
        /// </summary>
        public JsonObject Serialize(Player player)
        {
            JsonArray fence = new JsonArray(fences.Count);
            foreach (HouseFence HF in fences)
            {
                JsonObject res = new JsonObject();

                res.Add("eId", HF.FenceID);
                res.Add("houseID", HF.HouseId);

                fence.Add(res);
            }

            JsonObject save = new JsonObject();
            save.Add("fence", fence);

            return save;
        }

        /// <summary>
        /// Destroys every tile object and empties the list, without touching the selection.
        /// </summary>
        private void Clear()
        {
            foreach (HouseFence HF in fences)
            {
                foreach (FenceTile fence in HF.FenceTiles)
                {
                    Destroy(fence.go);
                }
            }
            fences.Clear();
        }

        /// <summary>
        /// Replaces all fences with the saved list, or with InitFences when the data has no "fence"
        /// array. A missing id in an entry reads as 0. The fences are added without being built;
        /// tiles appear when InitReBuild fires.
        /// </summary>
        public void Deserialize(Player player, JsonObject _data)
        {
            Clear();

            if (DeleteButton != null)
                DeleteButton.gameObject.SetActive(false);

            JsonArray fence = JSONHelper.Get<JsonArray>(_data, "fence", null);
            if (fence != null)
            {
                foreach (JsonObject item in fence)
                {
                    ushort houseID = JSONHelper.Get<ushort>(item, "houseID", 0);
                    int fenceId = JSONHelper.Get<int>(item, "eId", 0);

                    HouseFence HF = new HouseFence
                    {
                        FenceID = fenceId,
                        HouseId = houseID
                    };

                    fences.Add(HF);
                }
            }
            else
            {
                fences.AddRange(InitFences);
            }

            // Resubscribing after each load means InitReBuild runs once for the new data, and only
            // for the current player.
            UnSuscribe();
            Suscribe();
        }

    }
}
