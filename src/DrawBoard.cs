/*
 * Forwards drag events from the sibling SpriteDrag to the blackboard scribble script. Drag start
 * switches it to drawing or erasing depending on isEraser, and drag end switches it back to not
 * drawing. Both handlers act only in the scene named "laboratory" and look up the scribble object
 * by its full hierarchy path on each call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DrawBoard : MonoBehaviour
{
    [Tooltip("画板")]
    public Transform drawboard;
    public bool isEraser;

  
    void Start()
    {
       
        // Subscribing here requires a SpriteDrag component on the same object.
        GetComponent<SpriteDrag>().OnBeginDragAction += BeginDraw;
        GetComponent<SpriteDrag>().OnEndDragAction += EndDraw;
    }
    public void BeginDraw(SpriteDrag sd)
    {
        //黑板的于笔刷的功能问题；
        if (!isEraser)
        {
            if (SceneManager.GetActiveScene().name == "laboratory")//这是防止在点击黑板上的提示object触发脚本的出错；
            {
                GameObject.Find("Game/Goods/Static/blackboard_bg/blackboard1/DrawLineTest").GetComponent<ScribbleTest>().SetDrawLine();
            }
           
        }
        else//这是防止点击橡皮触发脚本的出错；
        {
            if (SceneManager.GetActiveScene().name == "laboratory")
            {
                GameObject.Find("Game/Goods/Static/blackboard_bg/blackboard1/DrawLineTest").GetComponent<ScribbleTest>().SetEraser();
            }
          
        }
       
        
    }
    void EndDraw(SpriteDrag sd)
    {
        if (SceneManager.GetActiveScene().name == "laboratory")
        {
            GameObject.Find("Game/Goods/Static/blackboard_bg/blackboard1/DrawLineTest").GetComponent<ScribbleTest>().SetDontdraw();
        }
    }
}
