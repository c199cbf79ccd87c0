namespace LantatecNamespace
{
}
