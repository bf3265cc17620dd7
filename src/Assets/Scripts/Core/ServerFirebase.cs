using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase;
using Firebase.Messaging;
using Firebase.RemoteConfig;

public class ServerFirebase
{
    public delegate void OnRemoteConfigUpdated();
    public static event OnRemoteConfigUpdated remoteConfigUpdated;

    private bool firebaseAvailable;

    public ServerFirebase()
    {
        firebaseAvailable = false;
    }

    public IEnumerator init()
    {
        // A returning player does not wait for the server: told now, before the GameManager is ready, it is not routed twice
        bool newPlayer = GameManager.instance.playerIsNewPlayer();
        if (!newPlayer)
            GameManager.instance.startPlayerSetupReady(false, true, false);

        // Started before the GameManager loads its data
        yield return null;

        Task<DependencyStatus> dependencies = FirebaseApp.CheckAndFixDependenciesAsync();
        while (!dependencies.IsCompleted)
            yield return null;

        firebaseAvailable = dependencies.Result == DependencyStatus.Available;
        GameManager.instance.debugEvents("Server: Firebase available " + firebaseAvailable);

        if (firebaseAvailable)
        {
            Task fetch = FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
            while (!fetch.IsCompleted)
                yield return null;

            FirebaseRemoteConfig.ActivateFetched();
            updateValuesFromServer();

            if (remoteConfigUpdated != null)
                remoteConfigUpdated();
        }

        if (newPlayer)
            GameManager.instance.startPlayerSetupReady(false, true, false);
    }

    public bool isFirebaseAvailable()
    {
        return firebaseAvailable;
    }

    public void notificationsRegister()
    {
        FirebaseMessaging.MessageReceived -= onMessageReceived;
        FirebaseMessaging.MessageReceived += onMessageReceived;
    }

    public void notificationsUnregister()
    {
        FirebaseMessaging.MessageReceived -= onMessageReceived;
    }

    public void disable()
    {
        FirebaseMessaging.MessageReceived -= onMessageReceived;
    }

    /*REMOTE CONFIG: the keys are grouped by prefix, one group for each GameManager update*/
    private void updateValuesFromServer()
    {
        Dictionary<string, Dictionary<string, string>> groups = new Dictionary<string, Dictionary<string, string>>();
        foreach (string prefix in new string[] { "settings_", "abtest_", "pack_", "level_", "quest_", "storeItem_", "store_", "player_" })
            groups.Add(prefix, new Dictionary<string, string>());

        foreach (string key in FirebaseRemoteConfig.Keys)
        {
            foreach (string prefix in groups.Keys)
            {
                if (key.StartsWith(prefix))
                {
                    groups[prefix].Add(key, FirebaseRemoteConfig.GetValue(key).StringValue);
                    break;
                }
            }
        }

        GameManager.instance.settingUpdateValuesFromServer(groups["settings_"]);
        GameManager.instance.settingUpdateValuesABTestFromServer(groups["abtest_"]);
        GameManager.instance.packUpdateValuesFromServer(groups["pack_"]);
        GameManager.instance.levelUpdateValuesFromServer(groups["level_"]);
        GameManager.instance.questUpdateValuesFromServer(groups["quest_"]);
        GameManager.instance.storeItemUpdateValuesFromServer(groups["storeItem_"]);
        GameManager.instance.storeUpdateValuesFromServer(groups["store_"]);

        Dictionary<string, string> player = groups["player_"];
        if (player.ContainsKey("player_initialHardCurrency") && player.ContainsKey("player_initialSoftCurrency"))
            GameManager.instance.playerWriteInitialsBalancesFromServer(int.Parse(player["player_initialHardCurrency"]), int.Parse(player["player_initialSoftCurrency"]));
    }

    /*PUSH MESSAGES: a text for the main menu, or a notification payload*/
    private void onMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        if (e.Message.Data.ContainsKey("message"))
        {
            GameManager.instance.messageMessagePayload(new Dictionary<string, string> { { "message", e.Message.Data["message"] } });

            // the main menu shows the message when the server values change
            if (remoteConfigUpdated != null)
                remoteConfigUpdated();
        }
        else
        {
            GameManager.instance.notificationsNotificationPayload(e.Message.Data);
        }
    }
}
