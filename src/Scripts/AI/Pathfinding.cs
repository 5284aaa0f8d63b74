/*
 * Finds routes over a graph of Waypoint components with A*, where walk links cost their length and
 * jump links cost four times their length. Routes come back as a linked list of nodes tagged walk,
 * jump or drop, each with the jump value it needs. FindNearestWaypoint maps world positions onto
 * the graph, and FindWalkablePoints gathers the area reachable on foot.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pathfinding {
	public enum PathNodeType {
		PATHNODE_Invalid,
		PATHNODE_Walk,
		PATHNODE_Jump,
		PATHNODE_Drop,
		PATHNODE_Max
	}

	/// <summary>
	/// Multiplies jump link length, so a 3-unit jump costs as much as 12 units of walking.
	/// </summary>
	private const float m_jumpPenalty = 4.0f;

	public class PathNode {
		public Waypoint Waypoint;

		public PathNodeType Type;

		public float JumpValue;

		public Vector3 Position {
			get { return Waypoint.transform.position; }
		}
	}

	/// <summary>
	/// realCost is the cost so far, and estimatedTotalCost adds the straight-line distance to the
	/// destination; CompareTo orders nodes by that total.
	/// </summary>
	private class AStarNode : System.IComparable<AStarNode> {
		public Waypoint point;

		public float realCost;

		public float estimatedTotalCost;

		public AStarNode parent;

		public PathNodeType type;

		public float jumpVal;

		public AStarNode(Waypoint a_point, PathNodeType a_type, float a_realCost, float a_estimatedCost, AStarNode a_parent) {
			point = a_point;
			realCost = a_realCost;
			estimatedTotalCost = a_realCost + a_estimatedCost;
			parent = a_parent;
			type = a_type;
		}

		public int CompareTo(AStarNode other) {
			if (estimatedTotalCost < other.estimatedTotalCost) {
				return -1;
			}
			if (estimatedTotalCost > other.estimatedTotalCost) {
				return 1;
			}
			return 0;
		}
	}

	/// <summary>
	/// Returns an empty list when there are no waypoints, when origin and destination snap to the
	/// same waypoint, when the destination is in the origin's UnreachableLinks, or when the search
	/// runs out of nodes. Otherwise the list runs from origin to destination.
	/// </summary>
	public static LinkedList<PathNode> GetPath(Waypoint[] a_waypointList, Vector3 a_origin, Vector3 a_destination, float a_maxJump) {
		if (a_waypointList == null || a_waypointList.Length == 0) {
			return new LinkedList<PathNode>();
		}

		Waypoint originWaypoint = FindNearestWaypoint(a_waypointList, a_origin);
		Waypoint destinationWaypoint = FindNearestWaypoint(a_waypointList, a_destination);
		if (originWaypoint == destinationWaypoint) {
			return new LinkedList<PathNode>();
		}
		for (int i = 0; i < originWaypoint.UnreachableLinks.Length; ++i) {
			if (originWaypoint.UnreachableLinks[i] == destinationWaypoint) {
				return new LinkedList<PathNode>();
			}
		}
		PriorityQueue<AStarNode> fringe = new PriorityQueue<AStarNode>();
		var closedList = new Dictionary<Waypoint, AStarNode>();
		AStarNode resultNode = null;

		fringe.Enqueue(new AStarNode(originWaypoint, PathNodeType.PATHNODE_Walk, 0, Vector3.Distance(originWaypoint.transform.position, destinationWaypoint.transform.position), null));
		while(fringe.Count > 0) {
			AStarNode currNode = fringe.Peek();
			fringe.Dequeue ();
			
			// A waypoint can be dequeued more than once; the latest entry replaces the closed one.
			if (closedList.ContainsKey(currNode.point)) {
				closedList.Remove(currNode.point);
			}
			
			closedList.Add(currNode.point, currNode);
			if (currNode.point == destinationWaypoint) {
				resultNode = currNode;
				break;
			}

			for (int i = 0; i < currNode.point.WalkableLinks.Length; ++i) {
				Waypoint walkableVertex = currNode.point.WalkableLinks[i].GetComponent<Waypoint>();
				AStarNode walkableNode = new AStarNode(walkableVertex, PathNodeType.PATHNODE_Walk, currNode.realCost + Vector3.Distance(currNode.point.transform.position, walkableVertex.transform.position),
				                                Vector3.Distance(walkableVertex.transform.position, destinationWaypoint.transform.position), currNode);
				
				// A closed waypoint is re-queued only if the new walk cost beats its closed cost
				// by more than 0.5. Example: with a closed cost of 10, a new cost of 9.6 is
				// skipped and 9.4 is queued.
				if (closedList.ContainsKey(walkableVertex) && walkableNode.realCost + .5f > closedList[walkableVertex].realCost) {
					continue;
				}
				
				fringe.Enqueue(walkableNode);
			}

			for (int i = 0; i < currNode.point.JumpableLinks.Length; ++i) {
				Waypoint jumpableVertex = currNode.point.JumpableLinks[i].GetComponent<Waypoint>();
				AStarNode jumpableNode = new AStarNode(jumpableVertex, PathNodeType.PATHNODE_Jump, currNode.realCost + Vector3.Distance(currNode.point.transform.position, jumpableVertex.transform.position) * m_jumpPenalty,
				                                Vector3.Distance(jumpableVertex.transform.position, destinationWaypoint.transform.position), currNode);
				
				// JumpValues matches JumpableLinks by index. A value of -1 turns the node into a
				// drop, and any value above a_maxJump is skipped.
				jumpableNode.jumpVal = currNode.point.JumpValues[i];
				if (jumpableNode.jumpVal == -1) {
					jumpableNode.type = PathNodeType.PATHNODE_Drop;
				}
				
				if (jumpableNode.jumpVal > a_maxJump) {
					continue;
				}
				
				// A jump must improve on a closed cost by more than 5 to reopen that waypoint.
				if (closedList.ContainsKey(jumpableVertex) && jumpableNode.realCost + 5f > closedList[jumpableVertex].realCost) {
					continue;
				}
				
				fringe.Enqueue(jumpableNode);
			}
		}
		
		LinkedList<PathNode> result = new LinkedList<PathNode>();
		// Parent links run backwards from the destination, so AddFirst restores forward order; the
		// origin node is a walk node with jump value 0.
		for (; resultNode != null; resultNode = resultNode.parent) {
			PathNode newNode = new PathNode();
			newNode.Waypoint = resultNode.point;
			newNode.Type = resultNode.type;
			newNode.JumpValue = resultNode.jumpVal;
			result.AddFirst(newNode);
		}
		
		return result;
	}

	/// <summary>
	/// Returns the first waypoint within 1 unit in array order without checking the rest, otherwise
	/// the closest one; returns null for an empty array.
	/// </summary>
	public static Waypoint FindNearestWaypoint(Waypoint[] a_waypointList, Vector3 a_position) {
		Waypoint closestPoint = null;
		float distance = Mathf.Infinity;
		foreach (Waypoint waypoint in a_waypointList) {
			float d = Vector3.Distance(waypoint.transform.position, a_position);
			if (d < 1) {
				return waypoint;
			}
			if (d < distance) {
				distance = d;
				closestPoint = waypoint;
			}
		}
		return closestPoint;
	}

	/// <summary>
	/// Depth-first flood over walkable links only, including the starting waypoint; jump links are
	/// not followed.
	/// </summary>
	public static Waypoint[] FindWalkablePoints(Waypoint a_waypoint) {
		List<Waypoint> result = new List<Waypoint>();
		List<Waypoint> frontier = new List<Waypoint>();
		frontier.Add(a_waypoint);
		while (frontier.Count > 0) {
			Waypoint currWaypoint = frontier[frontier.Count - 1];
			result.Add(currWaypoint);
			frontier.Remove(currWaypoint);
			if (currWaypoint.WalkableLinks != null) {
				foreach (GameObject walkableLink in currWaypoint.WalkableLinks) {
					Waypoint vert = walkableLink.GetComponent<Waypoint>();
					if (!result.Contains(vert)) {
						frontier.Add(vert);
					}
				}
			}
		}
		return result.ToArray();
	}

}
