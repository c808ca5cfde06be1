/*
 * Tracks a traffic vehicle's progress along a route of waypoints from the navigation system,
 * joining each consecutive pair by a WaypointLink. Distance travelled builds up in _totalDistance,
 * which maps to a link and a point on its Bezier curve. When the link or waypoint index reaches
 * the end of its list, the getters rebuild the route from there, so the way keeps extending.
 */
using System.Collections.Generic;
using ParkingMania2.Engine;
using ParkingMania2.Geometry;
using ParkingMania2.Waypoints;
using UnityEngine;

namespace ParkingMania2.Traffic
{
  public class TrafficWay
  {
    private int _currentWaypoint;
    private int _currentLink;
    private List<Waypoint> _waypoints;
    private List<WaypointLink> _waypointsLinks;
    private float _accumulatedLength;
    private float _totalDistance;
    public float ReachedRadius = 3;

    /// <summary>
    /// Starts on the spawn link, advanced by the spawn point's fraction of it; time 0.25 on a
    /// 20-unit link starts 5 units in.
    /// </summary>
    public TrafficWay(TrafficLinksGrid.SpawnPoint spawnPoint)
    {
      Initialize(spawnPoint.link);
      IncreaseTotalDistance(spawnPoint.time*spawnPoint.link.DirectLinkLength);
    }

    public WaypointLink CurrentLink
    {
      get
      {
        // On the last link the route is rebuilt beginning with that link, and index 0 of the new
        // list is returned.
        if (_currentLink >= _waypointsLinks.Count - 1)
        {
          Initialize(_waypointsLinks[_currentLink].First);
        }
        return _waypointsLinks[_currentLink];
      }
    }

    public Waypoint CurrentWaypoint
    {
      get 
      {
        // At the last waypoint, Initialize() rebuilds from the second-to-last waypoint and resets
        // indices and distances.
        if (_currentWaypoint >= _waypoints.Count - 1)
        {
          Initialize();
        }
        return _waypoints[_currentWaypoint];
      }
    }

    public void Initialize()
    {
      Initialize(_waypoints[_waypoints.Count - 2]);
      _currentLink = _currentWaypoint = 0;
      _accumulatedLength = _totalDistance = 0;
    }

    public void Initialize(WaypointLink link)
    {
      // Prepending link.First to the route from link.Second makes the first computed link join the
      // given link's own ends.
      _waypoints = GameEngine.Instance.NavigationSystem.GetWayWithLength(link.Second, 20);
      _waypoints.Insert(0, link.First);
      _waypointsLinks = GetLinks(_waypoints);
      _currentLink = _currentWaypoint = 0;
    }

    public void Initialize(Waypoint waypoint)
    {
      _waypoints = GameEngine.Instance.NavigationSystem.GetWayWithLength(waypoint, 20);
      _waypointsLinks = GetLinks(_waypoints);
      _currentLink = _currentWaypoint = 0;
    }

    /// <summary>
    /// Advances once the position is within ReachedRadius on the XZ plane; the link index trails
    /// the waypoint by one, floored at 0.
    /// </summary>
    public void PositionReached(Vector3 position)
    {
      if (IsNearPoint(CurrentWaypoint.transform.position, position))
      {
        _currentWaypoint++;
      }
      _currentLink = Mathf.Max(0, _currentWaypoint-1);
    }

    /// <summary>
    /// Walks forward without changing state to the link holding _totalDistance + delta, clamps to
    /// the last link and evaluates its curve. With two 10-unit links, total 8 and delta 5, this
    /// gives link 1 at t = (13-10)/10 = 0.3.
    /// </summary>
    public Vector3 GetPointWithDelta(float deltaDistance)
    {
      int resultLink = _currentLink;
      float accumulatedLength = _accumulatedLength;
      while (resultLink < _waypointsLinks.Count && _totalDistance + deltaDistance > accumulatedLength + _waypointsLinks[resultLink].DirectLinkLength)
      {
        accumulatedLength += _waypointsLinks[resultLink].DirectLinkLength;
        resultLink++;
      }
      resultLink = Mathf.Min(resultLink, _waypointsLinks.Count - 1);
      WaypointLink resultWayPoint = _waypointsLinks[resultLink];
      return Bezier.GetPoint(resultWayPoint.First.transform.position
                            , resultWayPoint.FirstOutPoint, resultWayPoint.SecondInPoint
                            , resultWayPoint.Second.transform.position
                            , (_totalDistance + deltaDistance - accumulatedLength) / resultWayPoint.DirectLinkLength);
    }

    /// <summary>
    /// Skips every link that ends behind the new total and points the waypoint at that link's end;
    /// reading CurrentLink may rebuild the route.
    /// </summary>
    public void IncreaseTotalDistance(float delta)
    {
      _totalDistance += delta;
      while (_totalDistance > _accumulatedLength + CurrentLink.DirectLinkLength)
      {
        _accumulatedLength += CurrentLink.DirectLinkLength;
        _currentLink++;
        _currentWaypoint = _currentLink + 1;
      }
    }

    public bool IsNearPoint(Vector3 first, Vector3 second)
    {
      return Math3d.XZDistance(first, second) < ReachedRadius;
    }

    /// <summary>
    /// For n waypoints returns n-1 links; when the forward link is missing, an error is logged and
    /// the reverse-direction link is used.
    /// </summary>
    public static List<WaypointLink> GetLinks(List<Waypoint> waypoints)
    {
      var result = new List<WaypointLink>();
      for (int i = 1; i < waypoints.Count; i++)
      {
        var waypointLink = waypoints[i-1].GetDirectedLink(waypoints[i]);
        if (waypointLink == null)
        {
          TorralioLogger.Error("Missed link from " + waypoints[i-1].transform.name + " to " + waypoints[i].transform.name);
          waypointLink = waypoints[i].GetDirectedLink(waypoints[i - 1]);
        }
        result.Add(waypointLink);
      }
      return result;
    }
  }
}
