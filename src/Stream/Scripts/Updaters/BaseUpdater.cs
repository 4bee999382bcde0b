/*
 * Any updater is started with an UpdateComplete callback. BaseUpdater lets that contract be a
 * MonoBehaviour component.
 */
using UnityEngine;

public interface IUpdater {
  void StartUpdate(UpdateComplete callback);
}

public abstract class BaseUpdater : MonoBehaviour, IUpdater {
  public abstract void StartUpdate(UpdateComplete callback);
}
