// Hands a user's action to the host page, with this notification's id and version.
function notifyHost(notificationEvent) {
    window.external.notify(JSON.stringify({ id: "{{id}}", version: "{{version}}", event: notificationEvent }));
}
document.getElementById("dismiss").onclick = function () { notifyHost("dismiss"); };
document.getElementById("app_crashes").onclick = function () { notifyHost("app_crash"); return false; };
