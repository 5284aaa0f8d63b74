/*
 * Holds the shared ManagedSteam interface in the static SteamInterface property, and only does so
 * when Config.s_steamBuild is set. Awake tries to initialize it, and Update either pumps it each
 * frame or retries initialization while it is still null. The first component to succeed becomes
 * the active instance and survives scene loads; a later one that finds the interface already
 * present removes itself. Cleanup releases the interface on quit or when the active instance is
 * destroyed.
 */
using UnityEngine;
using System;

/// <summary>
/// Class that holds the instance of SteamAPI and controls the Steam delegate and callback events.
/// </summary>
public class Steamworks : MonoBehaviour {
    private const uint STEAM_APP_ID = 0u;

    /// <summary>
    /// Marks which component owns cleanup, because OnDestroy releases Steam only when the destroyed
    /// component is this one.
    /// </summary>
    private static Steamworks s_activeInstance = null;

	public static ManagedSteam.Steam SteamInterface { get; private set; }

    private void Awake() {
        InitializeInterface();
    }

    private void OverlayToggle(ManagedSteam.CallbackStructures.GameOverlayActivated value) {
    }

    private void ExceptionThrown(Exception e) {
        Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
    }

    private void Update() {
        if (SteamInterface != null) {
            SteamInterface.Update();
        } else {
            // This branch is also reached every frame in non-Steam builds, where
            // InitializeInterface just clears the static state again.
            InitializeInterface();
        }
    }

    private void InitializeInterface() {
        if (Config.s_steamBuild) {
            ManagedSteam.Steam.RestartAppIfNecessary(STEAM_APP_ID);

            if (SteamInterface == null) {
                string message = string.Empty;
                bool initializeFailed = false;

                // Only the four exception types caught below are logged as an initialization
                // failure; any other exception leaves this method uncaught.
                try {
                    SteamInterface = ManagedSteam.Steam.Initialize();
                } catch (ManagedSteam.Exceptions.AlreadyLoadedException exception) {
                    message = "The native dll is already loaded, this should not happen if ReleaseManagedResources is used and Steam.Initialize() is only called once.";
                    Debug.LogError(message, this);
                    Debug.LogError(exception.Message, this);
                    initializeFailed = true;
                } catch (ManagedSteam.Exceptions.SteamInitializeFailedException exception) {
                    message = "Could not initialize the native Steamworks API. This is usually caused by a missing steam_appid.txt file or if the Steam client is not running.";
                    Debug.LogError(message, this);
                    Debug.LogError(exception.Message, this);
                    initializeFailed = true;
                } catch (ManagedSteam.Exceptions.SteamInterfaceInitializeFailedException exception) {
                    message = "Could not initialize the wanted versions of the Steamworks API. Make sure that you have the correct Steamworks SDK version. See the documentation for more info.";
                    Debug.LogError(message, this);
                    Debug.LogError(exception.Message, this);
                    initializeFailed = true;
                } catch (System.DllNotFoundException exception) {
                    message = "Could not load a dll file. Make sure that the steam_api.dll/libsteam_api.dylib file is placed at the correct location. See the documentation for more info.";
                    Debug.LogError(message, this);
                    Debug.LogError(exception.Message, this);
                    initializeFailed = true;
                }

                if (initializeFailed) {
                    // Leaving the interface null makes the next Update call retry initialization.
                    SteamInterface = null;
                } else {
                    message = "Steamworks initialized and ready to use.";
                    DontDestroyOnLoad(this);
                    s_activeInstance = this;
                    SteamInterface.ExceptionThrown += ExceptionThrown;
                    SteamInterface.Friends.GameOverlayActivated += OverlayToggle;
                }
            } else {
                // Another component already holds the interface, so only this component, not its
                // GameObject, is removed. Its OnDestroy then skips Cleanup because it is not the
                // active instance.
                Destroy(this);
            }
        } else {
            SteamInterface = null;
            s_activeInstance = null;
        }
    }

    private void OnDestroy() {
        if (s_activeInstance == this) {
            s_activeInstance = null;
            Cleanup();
        }
    }

    private void OnApplicationQuit() {
        // This runs for any instance. Cleanup nulls the interface, so whichever of
        // OnApplicationQuit and OnDestroy runs second does nothing.
        Cleanup();
    }

    private void Cleanup() {
        if (SteamInterface != null) {
            // The editor releases only managed resources instead of calling a full Shutdown.
            if (Application.isEditor) {
                SteamInterface.ReleaseManagedResources();
            } else {
                SteamInterface.Shutdown();
            }
            SteamInterface = null;
        }
    }
}
