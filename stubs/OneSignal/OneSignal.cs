// Stand-in for the OneSignal push-notification SDK: keeps its state in memory; nothing leaves the machine.
using System;

public class OneSignal
{
    public enum OSInFocusDisplayOption
    {
        None,
        InAppAlert,
        Notification
    }

    public delegate void NotificationReceived(OSNotification notification);

    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public delegate void PermissionObservable(OSPermissionStateChanges stateChanges);

    public delegate void SubscriptionObservable(OSSubscriptionStateChanges stateChanges);

    public delegate void EmailSubscriptionObservable(OSEmailSubscriptionStateChanges stateChanges);

    public class UnityBuilder
    {
        public string appID;
        public NotificationReceived notificationReceivedDelegate;

        public UnityBuilder HandleNotificationReceived(NotificationReceived inNotificationReceivedDelegate)
        {
            notificationReceivedDelegate = inNotificationReceivedDelegate;
            return this;
        }

        public void EndInit()
        {
            builder = this;
        }
    }

    private static UnityBuilder builder;
    private static readonly string userId = Guid.NewGuid().ToString();
    private static readonly string pushToken = Guid.NewGuid().ToString("N");

    public static OSInFocusDisplayOption inFocusDisplayType = OSInFocusDisplayOption.InAppAlert;
    public static bool requiresUserPrivacyConsent;
    public static bool subscribed;

    /// <summary>
    /// None of these events is raised in this stub; the SDK raises them when notification
    /// permission, push subscription or email subscription state changes.
    /// </summary>
    public static event PermissionObservable permissionObserver;
    public static event SubscriptionObservable subscriptionObserver;
    public static event EmailSubscriptionObservable emailSubscriptionObserver;

    public static void SetRequiresUserPrivacyConsent(bool required)
    {
        requiresUserPrivacyConsent = required;
    }

    public static UnityBuilder StartInit(string appID)
    {
        return new UnityBuilder {appID = appID};
    }

    public static void SetSubscription(bool enable)
    {
        subscribed = enable;
    }

    /// <summary>
    /// Removes nothing in this stub; the SDK clears the app's notifications from the device's
    /// notification tray.
    /// </summary>
    public static void ClearOneSignalNotifications()
    {
    }

    /// <summary>Calls back at once with this device's generated user id and push token (null until initialised).</summary>
    public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate)
    {
        // The SDK calls back after registration yields the ids, not inside this call.
        inIdsAvailableDelegate?.Invoke(userId, builder == null ? null : pushToken);
    }
}

public class OSNotificationPayload
{
    public string notificationID;
    public string title;
    public string body;
}

public class OSNotification
{
    public enum DisplayType
    {
        Notification,
        InAppAlert,
        None
    }

    public bool isAppInFocus;
    public DisplayType displayType;
    public OSNotificationPayload payload;
}

public enum OSNotificationPermission
{
    NotDetermined,
    Authorized,
    Denied
}

public class OSPermissionState
{
    public bool hasPrompted;
    public OSNotificationPermission status;
}

public class OSPermissionStateChanges
{
    public OSPermissionState to, from;
}

public class OSSubscriptionState
{
    public bool userSubscriptionSetting;
    public string userId;
    public string pushToken;
    public bool subscribed;
}

public class OSSubscriptionStateChanges
{
    public OSSubscriptionState to, from;
}

public class OSEmailSubscriptionState
{
    public string emailUserId;
    public string emailAddress;
    public bool subscribed;
}

public class OSEmailSubscriptionStateChanges
{
    public OSEmailSubscriptionState to, from;
}
