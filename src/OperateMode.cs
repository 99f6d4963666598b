/// <summary>
/// What a spa tray item does while dragged over the face: add paints its layer, delete erases it,
/// select paints nothing (steam, perfume, cucumber slices), update changes the face when dropped
/// (nose strips).
/// </summary>
public enum OperateMode
{
    add,
    delete,
    select,
    update
}
