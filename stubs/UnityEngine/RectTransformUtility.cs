// Stand-in for UnityEngine.RectTransformUtility: screen points to a rectangle's local space.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // cam is null for a ScreenSpaceOverlay canvas, whose world units are screen pixels
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world;
            if (cam == null)
                world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            else
            {
                Transform eye = cam.transform;
                float distance = Vector3.Dot(rect.position - eye.position, eye.forward);
                world = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, distance));
            }
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }
}
