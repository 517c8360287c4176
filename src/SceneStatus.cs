/*
 * Tracks which scene the app is in, or which scene it is loading or leaving.
 */
using UnityEngine;
public enum SceneStatus
{
    IN_MAIN_SCENE, 
    IN_TYPING_GAME, 
    IN_MATH_BATTLE_GAME, 
    IN_SAILING_GAME, 
    IS_LEAVING_MAIN_SCENE, 
    IS_LOADING_MAIN_SCENE, 
    IS_LOADING_LOGIN_SCENE,
    IN_LOGIN_SCENE
    
}
