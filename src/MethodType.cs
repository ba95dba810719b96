/*
 * The HTTP method of a server request.
 */
public enum MethodType
{
    Get,
    Post
}
