using UnityEngine;

/// <summary>
/// Every hook is empty, so a subclass overrides only the stages it needs.
/// </summary>
public class BaseController : MonoBehaviour {

    public GameObject       self;                                           // окно

    //
    // Все основные методы вызываются из менеджера или его соответствующими методами Init - Process - Release

	public virtual void Init() {}                                           // инициализация
    public virtual void Process() {}                                        // основной цикл
    public virtual void FixedProcess() { }                                  // физический цикл
    public virtual void Release() {}                                        // релиз
}
