/*
 * Base for GUI menus built on a BitControl on the same object. Awake hides the control, and Show
 * and Close toggle its visibility, calling virtual hooks that subclasses override. The hooks fire
 * only on a real change: showing an already visible menu does nothing. The click helpers attach
 * handlers to child controls found by name or passed directly.
 */
using UnityEngine;
using Bitverse.Unity.Gui;

public class BaseGUIMenu : MonoBehaviour
{
    private BitControl _control;

    private bool _isFirstShow;

    public Texture2D bg;

    public bool showPanel;

    public bool showSettings;

    public string titleText;

    public string infoText;

    public AudioClip clip;

    public bool isFirstShow
    {
        get { return _isFirstShow; }
    }

    public BitControl control
    {
        get { return _control; }
    }

    public BitWindow window
    {
        get { return _control as BitWindow; }
    }
    
    void Awake()
    {
        _control = GetComponent<BitControl>();
        _control.Visible = false;
        _isFirstShow = true;
        OnAwake();
    }

    void Start()
    {
        OnStart();
    } 

    /// <summary>
    /// OnShow runs while isFirstShow is still true, so subclasses can do one-time setup there. The
    /// flag is cleared afterwards, and ResetFirstShow re-arms it.
    /// </summary>
    public void Show()
    {
        if (!_control.Visible)
        {
            _control.Visible = true;
            OnShow();
            _isFirstShow = false;
        }
    }

    public void ResetFirstShow()
    {
        _isFirstShow = true;
    }

    public void Close()
    {
        if (_control.Visible)
        {
            _control.Visible = false;
            OnClose();
        }
    }

    public BitControl GetControl(string controlName)
    {
        return _control.FindControl(controlName);
    }

    /// <summary>
    /// FindControl's result is used directly, so the named control must exist.
    /// </summary>
    public void AddClick(string controlName, MouseClickEventHandler e)
    {
        _control.FindControl(controlName).MouseClick += e;
    }
    public void AddClick(BitControl control, MouseClickEventHandler e)
    {
        control.MouseClick += e;
    }
    public void AddDown(BitControl control, MouseDownEventHandler e)
    {
        control.MouseDown += e;
    }
    public void AddUp(BitControl control, MouseUpEventHandler e)
    {
        control.MouseUp += e;
    }
    public void AddEnter(BitControl control, MouseEnterEventHandler e)
    {
        control.MouseEnter += e;
    }

    protected virtual void OnAwake()
    { }

    protected virtual void OnStart()
    { }

    protected virtual void OnShow()
    { }

    protected virtual void OnClose()
    { }

    public virtual void OnBackClick()
    { }

    public virtual void OnNextClick()
    { }

    /// <summary>
    /// Returns true by default, and subclasses override this to report their own result.
    /// </summary>
    public virtual bool OnMenuClick(int id)
    { return true; }
}
